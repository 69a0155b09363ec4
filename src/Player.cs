/*
 * Walks forward along z at speed per second while isMoving is set; Shoot moves the hit effect to
 * the hit point and plays it.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public float speed = 1.0f;
    public ParticleSystem shotPS;	// hit effect played where a shot lands

    public bool isMoving;
    public bool isShooting;

    public virtual void Update()
    {
        if (isMoving)
        {
            transform.position += Vector3.forward * speed * Time.deltaTime;
        }
    }

    public void Shoot(Vector3 pos)
    {
        shotPS.transform.position = pos;
        shotPS.Play();
    }
}
