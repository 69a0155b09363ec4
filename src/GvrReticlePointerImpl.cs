using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// Implements the reticle pointer.
public class GvrReticlePointerImpl : GvrBasePointer
{
    /// The closest distance from the camera at which the pointer can appear.
    public const float RETICLE_DISTANCE_MIN = 0.45f;

    public const float RETICLE_DISTANCE_MAX = 10.0f;

    /// The smallest possible inner angle of the reticle, when not hovering over something clickable.
    public const float RETICLE_MIN_INNER_ANGLE = 0.0f;

    /// The smallest possible outer angle of the reticle when not hovering over something clickable.
    public const float RETICLE_MIN_OUTER_ANGLE = 0.5f;

    /// Reticle size will increase by this angle while hovering over something clickable (in degrees).
    public const float RETICLE_GROWTH_ANGLE = 1.5f;

    private Player player;
    private VRManager vrManager;

    public GvrReticlePointerImpl()
    {
        ReticleGrowthSpeed = 8.0f;
        ReticleInnerAngle  = RETICLE_MIN_INNER_ANGLE;
        ReticleOuterAngle  = RETICLE_MIN_OUTER_ANGLE;

        // Make the reticle plane pretty far away, so that it will be behind most scene objects (but
        // closer than the user's far clip plane, so that the reticle is visible).
        ReticleDistanceInMeters = RETICLE_DISTANCE_MAX;
        // Starting at zero makes the reticle grow in from nothing over the first frames of
        // UpdateDiameters.
        ReticleInnerDiameter    = 0.0f;
        ReticleOuterDiameter    = 0.0f;
    }

    public float ReticleGrowthSpeed { private get; set; }
    public Material MaterialComp { private get; set; }

    public float ReticleInnerAngle { get; private set; }
    public float ReticleOuterAngle { get; private set; }
    public float ReticleDistanceInMeters { get; private set; }
    public float ReticleInnerDiameter { get; private set; }
    public float ReticleOuterDiameter { get; private set; }

	public float gazeWaitTime = 1.0f;
	private float gazeStartTime;
	private bool magnetDetectionEnabled = true;

    public override float MaxPointerDistance
    {
        get
        {
            return RETICLE_DISTANCE_MAX;
        }
    }

    public override void OnStart()
    {
        base.OnStart();
        // Both objects must exist under these exact names when OnStart runs.
        player = GameObject.Find("Player").GetComponent<Player>();
        vrManager = GameObject.Find("$VRManager").GetComponent<VRManager>();
    }

    public override void OnInputModuleEnabled() { }

    public override void OnInputModuleDisabled() { }

    public override void OnPointerEnter(GameObject targetObject, Vector3 intersectionPosition,
        Ray intersectionRay, bool isInteractive)
    {

		if ((GameManager.gameState == Enums.GameState.gameOver || GameManager.gameState == Enums.GameState.missionCompleted) && targetObject != null) {
			// The Button is looked up on the parent, so the collider that gets hit must be a child
			// of the button object.
			if (targetObject.transform.parent != null && targetObject.transform.parent.gameObject.GetComponent<Button> () != null) {
				SetPointerTarget(intersectionPosition, isInteractive);
				// Starts the dwell timer for menu buttons. realtimeSinceStartup is unaffected by
				// Time.timeScale, so dwell still counts while the game is paused.
				gazeStartTime = Time.realtimeSinceStartup;
			}
		} else if (GameManager.gameState == Enums.GameState.play && targetObject.transform.root.CompareTag ("Enemy")) {
			gazeStartTime = Time.realtimeSinceStartup;
			player.isMoving = false;
			player.isShooting = true;
			SetPointerTarget (intersectionPosition, isInteractive);

		} else {
			player.isMoving = true;
			player.isShooting = false;
		}

	}

    public override void OnPointerHover(GameObject targetObject, Vector3 intersectionPosition,
        Ray intersectionRay, bool isInteractive)
    {		
			if ((GameManager.gameState == Enums.GameState.gameOver || GameManager.gameState == Enums.GameState.missionCompleted) && targetObject != null) {
				if (targetObject.transform.parent != null && targetObject.transform.parent.gameObject.GetComponent<Button> () != null) {
					
					SetPointerTarget (intersectionPosition, isInteractive);

					MaterialComp.SetColor ("_Color", Color.green);
					
					// Do not rely on Button "Highlighted" State, as we also draw a custom cursor

					if (GameManager.gameController == Enums.GameController.headtrackVR) {
						if (Time.realtimeSinceStartup > gazeStartTime + gazeWaitTime) {
							gazeStartTime = float.MaxValue; // Handle the click only once.

							PointerEventData pointerData = new PointerEventData (EventSystem.current);
							ExecuteEvents.Execute (targetObject.transform.parent.gameObject, pointerData, ExecuteEvents.pointerClickHandler);
						}
					} else if (GameManager.gameController == Enums.GameController.gamepad) {
						// GetButtonDown is true only on the frame of the press, so holding the
						// button clicks once.
						if (Input.GetButtonDown ("Fire1")) {
							
							PointerEventData pointerData = new PointerEventData (EventSystem.current);
							ExecuteEvents.Execute (targetObject.transform.parent.gameObject, pointerData, ExecuteEvents.pointerClickHandler);
						}
					} else if (GameManager.gameController == Enums.GameController.magnetSensor) {
						if (magnetDetectionEnabled && CardboardMagnetSensor.CheckIfWasClicked ()) {
							
							PointerEventData pointerData = new PointerEventData (EventSystem.current);
							ExecuteEvents.Execute (targetObject.transform.parent.gameObject, pointerData, ExecuteEvents.pointerClickHandler);
							// Consumes the magnet click so the same pull is not handled again on a
							// later frame.
							CardboardMagnetSensor.ResetClick ();
						}
					}
				}
			} else if (GameManager.gameState == Enums.GameState.play && targetObject.transform.root.CompareTag ("Enemy")) {
				player.isMoving = false;
				player.isShooting = true;

				SetPointerTarget(intersectionPosition, isInteractive);
				MaterialComp.SetColor("_Color", Color.green);

				// Do not rely on Button "Highlighted" State, as we also draw a custom cursor

				if (GameManager.gameController == Enums.GameController.headtrackVR) {
					if (Time.realtimeSinceStartup > gazeStartTime + gazeWaitTime) {
						// Resetting to now instead of float.MaxValue makes the gaze fire again
						// every gazeWaitTime seconds while the enemy stays under the reticle. With
						// the default of 1.0 that is one shot per second.
						gazeStartTime = Time.realtimeSinceStartup;

						TargetShoot (targetObject, intersectionPosition);
					}
				} else if (GameManager.gameController == Enums.GameController.gamepad) {
					if (Input.GetButtonDown ("Fire1")) {
						TargetShoot (targetObject, intersectionPosition);
					}
				} else if (GameManager.gameController == Enums.GameController.magnetSensor) {
					if (magnetDetectionEnabled && CardboardMagnetSensor.CheckIfWasClicked ()) {
						TargetShoot (targetObject, intersectionPosition);
						CardboardMagnetSensor.ResetClick ();
					}
				}

			} else {
				player.isMoving = true;
				player.isShooting = false;
			}
	}

    /// <summary>
    /// Fires at the hit point, then damages the Enemy component on the hit object's root.
    /// </summary>
    private void TargetShoot(GameObject go, Vector3 pos) {
		player.Shoot (pos);

		if (go.transform.root.CompareTag ("Enemy")) {
			Enemy enemy = go.transform.root.GetComponent<Enemy> ();
			enemy.BulletDamage ();
		}
	}

    public override void OnPointerExit(GameObject targetObject)
    {
        // Shrink the reticle back to its original size immediately, to account for the case where the
        // viewer looks away from a clickable object while the reticle size is still growing.
        ReticleDistanceInMeters = RETICLE_DISTANCE_MAX;
        ReticleInnerAngle       = RETICLE_MIN_INNER_ANGLE;
        ReticleOuterAngle       = RETICLE_MIN_OUTER_ANGLE;

		// Leaving any target lets the player move again and stops shooting.
		player.isMoving = true;
		player.isShooting = false;

		// Red marks no target; the hover handlers set green.
		MaterialComp.SetColor("_Color", Color.red);
    }

    public override void OnPointerClickDown() { }

    public override void OnPointerClickUp() { }

    /// Calculates the pointer's radius at its inner and outer borders.
    public override void GetPointerRadius(out float enterRadius, out float exitRadius)
    {
        // This uses the constants rather than the current angles, so the radii never change. The
        // enter radius is 2 * tan(0) = 0 and the exit radius is 2 * tan(1.5°) ≈ 0.052.
        float innerAngle = RETICLE_MIN_INNER_ANGLE * Mathf.Deg2Rad;
        float outerAngle = (RETICLE_MIN_INNER_ANGLE + RETICLE_GROWTH_ANGLE) * Mathf.Deg2Rad;
        enterRadius = 2.0f * Mathf.Tan(innerAngle);
        exitRadius  = 2.0f * Mathf.Tan(outerAngle);
    }

    public void UpdateDiameters()
    {
        // Clamp the distance to in front of the camera.
        ReticleDistanceInMeters = Mathf.Clamp(ReticleDistanceInMeters,
            RETICLE_DISTANCE_MIN, RETICLE_DISTANCE_MAX);

        // Only lower bounds are enforced here; the upper size comes from SetPointerTarget.
        if (ReticleInnerAngle < RETICLE_MIN_INNER_ANGLE)
        {
            ReticleInnerAngle = RETICLE_MIN_INNER_ANGLE;
        }

        if (ReticleOuterAngle < RETICLE_MIN_OUTER_ANGLE)
        {
            ReticleOuterAngle = RETICLE_MIN_OUTER_ANGLE;
        }

        // Convert angles to scale.
        float innerHalfAngleRadians = Mathf.Deg2Rad * ReticleInnerAngle * 0.5f;
        float outerHalfAngleRadians = Mathf.Deg2Rad * ReticleOuterAngle * 0.5f;
        // Diameter per metre of distance. The resting outer angle of 0.5° gives 2 * tan(0.25°) ≈
        // 0.0087. The hover outer angle of 2.0° gives 2 * tan(1°) ≈ 0.035.
        float innerDiameter = 2.0f * Mathf.Tan(innerHalfAngleRadians);
        float outerDiameter = 2.0f * Mathf.Tan(outerHalfAngleRadians);

        // t is deltaTime * 8, so at 60 fps each frame closes about 13% of the gap. Lerp clamps t
        // to 1, so below 8 fps the diameter snaps straight to its target.
        ReticleInnerDiameter = Mathf.Lerp(
            ReticleInnerDiameter, innerDiameter, Time.deltaTime * ReticleGrowthSpeed);
        ReticleOuterDiameter = Mathf.Lerp(
            ReticleOuterDiameter, outerDiameter, Time.deltaTime * ReticleGrowthSpeed);
        // Scaling by distance keeps the reticle's apparent size the same wherever it is drawn. At
        // 10 m the resting outer diameter is about 0.087.
        MaterialComp.SetFloat("_InnerDiameter", ReticleInnerDiameter * ReticleDistanceInMeters);
        MaterialComp.SetFloat("_OuterDiameter", ReticleOuterDiameter * ReticleDistanceInMeters);
        MaterialComp.SetFloat("_DistanceInMeters", ReticleDistanceInMeters);
    }

    /// @param target The point in space where the ray hit something. Can also be the origin.
    /// @param interactive True if the pointer is pointing at an interactive object, false otherwise.
    /// @return True if the pointer was properly set, false otherwise.
    private bool SetPointerTarget(Vector3 target, bool interactive)
    {
        // Returns without touching distance or angles, so the reticle keeps its previous size.
        if (PointerTransform == null)
        {
            Debug.LogWarning("Cannot operate on a null pointer transform");
            return false;
        }

        // Find the coordinates of the target point relative to the parent camera.
        Vector3 targetLocalPosition = PointerTransform.InverseTransformPoint(target);

        // z is the depth along the pointer's forward axis. A hit behind the pointer clamps to 0.45
        // m and a far hit clamps to 10 m.
        ReticleDistanceInMeters =
            Mathf.Clamp(targetLocalPosition.z, RETICLE_DISTANCE_MIN, RETICLE_DISTANCE_MAX);

        if (interactive)
        {
            ReticleInnerAngle = RETICLE_MIN_INNER_ANGLE + RETICLE_GROWTH_ANGLE;
            ReticleOuterAngle = RETICLE_MIN_OUTER_ANGLE + RETICLE_GROWTH_ANGLE;
        }
        else
        {
            ReticleInnerAngle = RETICLE_MIN_INNER_ANGLE;
            ReticleOuterAngle = RETICLE_MIN_OUTER_ANGLE;
        }

        return true;
    }
}
