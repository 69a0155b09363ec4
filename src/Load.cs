/*
 * Unity component that loads the scene named "Hospitle" as soon as its Start runs.
 */
using UnityEngine;

[System.Serializable]
public class Load : MonoBehaviour
{
    public virtual void Start()
    {
        Application.LoadLevel("Hospitle");
    }

    public virtual void Main() { }
}
