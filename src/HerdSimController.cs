using UnityEngine;

[System.Serializable]
public class HerdSimController : MonoBehaviour {

	public Vector3 _roamingArea;	// half-size of the roaming area box;

	public ParticleSystem _runPS;	// reference to run particle system
	public ParticleSystem _deadPS;	// reference to dead boid particle system

	// draws a wireframe cube around the controller position

	public virtual void OnDrawGizmos () {
		Gizmos.color = Color.blue;
		// Size is doubled because _roamingArea holds half-extents; e.g. (10,5,10) draws a 20x10x20
		// box centred here.
		Gizmos.DrawWireCube(transform.position, _roamingArea * 2);
	}

}
