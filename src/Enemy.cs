/*
 * Loses one health per hit and destroys its GameObject once health is zero or below.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public int health = 3;

    public void BulletDamage()
    {
        health--;
        if (health <= 0)
        {
            Destroy(gameObject);
        }
    }
}
