/*
 * An empty component; the example and tests place it on "$VRManager".
 */
using UnityEngine;

public class VRManager : MonoBehaviour { }
