// Stand-in for the VR SDK's pointer base class, with the members that GvrReticlePointerImpl overrides.
// In the SDK a reticle component and an input module drive the pointer; here the example and the tests
// create it, set PointerTransform, call OnStart, its pointer events and UpdateDiameters.
using UnityEngine;

public abstract class GvrBasePointer
{
    public Transform PointerTransform { get; set; }

    public abstract float MaxPointerDistance { get; }

    public virtual void OnStart() { }

    public abstract void OnInputModuleEnabled();

    public abstract void OnInputModuleDisabled();

    public abstract void OnPointerEnter(GameObject targetObject, Vector3 intersectionPosition,
        Ray intersectionRay, bool isInteractive);

    public abstract void OnPointerHover(GameObject targetObject, Vector3 intersectionPosition,
        Ray intersectionRay, bool isInteractive);

    public abstract void OnPointerExit(GameObject targetObject);

    public abstract void OnPointerClickDown();

    public abstract void OnPointerClickUp();

    public abstract void GetPointerRadius(out float enterRadius, out float exitRadius);
}
