/*
 * Checks what the scripts do through the stub engine, with a new instance per test. Time, Input,
 * GameManager, the magnet flag and the scene list are static, so tests run one at a time and the
 * constructor resets each of them before building objects. Hover stands in for one frame: it sets
 * the clock to an absolute time and sends an interactive hover at the fixed hit point.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene holding what GvrReticlePointerImpl.OnStart looks for, an enemy
// whose root is tagged "Enemy", and a pointer set up as the SDK's reticle sets it up.
public class Tests
{
    private readonly Player player;
    private readonly Enemy enemy;
    private readonly GameObject enemyBody;
    private readonly Material material = new Material();
    private readonly GvrReticlePointerImpl pointer = new GvrReticlePointerImpl();
    /// <summary>
    /// Seen from the camera object, which stays at the origin, this point lies 5 m ahead, the
    /// distance the reticle test expects in "_DistanceInMeters".
    /// </summary>
    private readonly Vector3 hit = new Vector3(0, 1, 5);

    public Tests()
    {
        // The stub's LoadLevel empties the static scene list, so Find cannot see objects left by
        // the example or an earlier test.
        Application.LoadLevel("Test");
        GameManager.gameState = Enums.GameState.play;
        GameManager.gameController = Enums.GameController.headtrackVR;
        Time.deltaTime = 0;
        Time.realtimeSinceStartup = 0;
        Input.buttonsDown.Clear();
        CardboardMagnetSensor.wasClicked = false;

        player = new GameObject("Player").AddComponent<Player>();
        player.shotPS = new GameObject("Shot").AddComponent<ParticleSystem>();
        new GameObject("$VRManager").AddComponent<VRManager>();
        enemy = new GameObject("Zombie").AddComponent<Enemy>();
        enemy.gameObject.tag = "Enemy";
        enemyBody = new GameObject("Body");
        enemyBody.transform.parent = enemy.transform;
        pointer.MaterialComp = material;
        pointer.PointerTransform = new GameObject("Camera").transform;
        pointer.OnStart();
    }

    private void Hover(GameObject target, float time)
    {
        Time.realtimeSinceStartup = time;
        pointer.OnPointerHover(target, hit, new Ray(), true);
    }

    [Fact]
    public void LoadStartLoadsTheHospitalLevel()
    {
        new GameObject("Loader").AddComponent<Load>().Start();

        Assert.Equal("Hospitle", Application.loadedLevelName);
    }

    [Fact]
    public void HerdSimDrawsBlueWireCubeTwiceTheRoamingArea()
    {
        // The cube list is static and shared, so it is cleared for Assert.Single to see only this
        // draw.
        Gizmos.wireCubes.Clear();
        HerdSimController herd = new GameObject("Herd").AddComponent<HerdSimController>();
        herd.transform.position = new Vector3(1, 2, 3);
        herd._roamingArea = new Vector3(10, 5, 10);

        herd.OnDrawGizmos();

        // The expected centre is the herd's position, and the size doubles the roaming area: (10,
        // 5, 10) becomes (20, 10, 20).
        Assert.Equal((new Vector3(1, 2, 3), new Vector3(20, 10, 20), Color.blue), Assert.Single(Gizmos.wireCubes));
    }

    [Fact]
    public void HeadTrackingGazeShootsEnemyAfterDwell()
    {
        pointer.OnPointerEnter(enemyBody, hit, new Ray(), true);
        // At 0.5 s the gaze aims without firing. The player shoots rather than walks, the reticle
        // is green with a 2.0 outer angle, and health is still 3.
        Hover(enemyBody, 0.5f);

        Assert.True(player.isShooting && !player.isMoving);
        Assert.Equal(Color.green, material.GetColor("_Color"));
        Assert.Equal(2.0f, pointer.ReticleOuterAngle);
        Assert.Equal(3, enemy.health);

        // At 1.1 s one shot lands: health drops by one and the hit effect plays at the gaze point.
        Hover(enemyBody, 1.1f);

        Assert.Equal(2, enemy.health);
        Assert.True(player.shotPS.isPlaying);
        Assert.Equal(hit, player.shotPS.transform.position);
    }

    [Fact]
    public void GazeShotRepeatsEveryWaitTimeUntilTheEnemyDies()
    {
        pointer.OnPointerEnter(enemyBody, hit, new Ray(), true);
        Hover(enemyBody, 1.1f);
        // The assertions fit one shot per 1.1 s of gaze. The hover at 2.0 s adds none, the one at
        // 2.2 s leaves the enemy alive, and the one at 3.3 s takes health to 0 and removes the
        // root.
        Hover(enemyBody, 2.0f);
        Assert.Equal(2, enemy.health);

        Hover(enemyBody, 2.2f);
        Assert.NotNull(GameObject.Find("Zombie"));

        Hover(enemyBody, 3.3f);
        Assert.Null(GameObject.Find("Zombie"));
    }

    [Fact]
    public void GamepadFiresOnFire1AndMagnetPullIsConsumed()
    {
        GameManager.gameController = Enums.GameController.gamepad;
        // Under gamepad control, a 5 s dwell alone does not fire; a "Fire1" press in
        // Input.buttonsDown does.
        Hover(enemyBody, 5);
        Assert.Equal(3, enemy.health);
        Input.buttonsDown.Add("Fire1");
        Hover(enemyBody, 5);
        Assert.Equal(2, enemy.health);

        GameManager.gameController = Enums.GameController.magnetSensor;
        CardboardMagnetSensor.wasClicked = true;
        // "Fire1" is still down here, yet two hovers cost only one health and the flag ends false,
        // so the first hover consumes the pull.
        Hover(enemyBody, 5);
        Hover(enemyBody, 5);
        Assert.Equal(1, enemy.health);
        Assert.False(CardboardMagnetSensor.wasClicked);
    }

    /// <summary>
    /// The tests gaze at the label, so a click has to reach the Button on its parent.
    /// </summary>
    private Button MenuButton(out GameObject label)
    {
        GameManager.gameState = Enums.GameState.gameOver;
        Button button = new GameObject("Restart").AddComponent<Button>();
        label = new GameObject("Label");
        label.transform.parent = button.transform;
        return button;
    }

    [Fact]
    public void HeadTrackingGazeClicksMenuButtonOnce()
    {
        int clicks = 0;
        MenuButton(out GameObject label).onClick.AddListener(() => clicks++);
        GameObject floor = new GameObject("Floor");
        pointer.OnPointerEnter(floor, hit, new Ray(), true);
        Hover(floor, 0);

        pointer.OnPointerEnter(label, hit, new Ray(), true);
        Hover(label, 0.5f);
        Assert.Equal(0, clicks);
        Hover(label, 1.1f);
        // The click comes at 1.1 s, and the hover at 5 s adds no second click, so one gaze gives
        // one click.
        Hover(label, 5);

        Assert.Equal(1, clicks);
        Assert.Equal(Color.green, material.GetColor("_Color"));
    }

    [Fact]
    public void GamepadAndMagnetClickMenuButton()
    {
        int clicks = 0;
        MenuButton(out GameObject label).onClick.AddListener(() => clicks++);
        // missionCompleted is expected to allow button clicks just as gameOver does.
        GameManager.gameState = Enums.GameState.missionCompleted;

        GameManager.gameController = Enums.GameController.gamepad;
        Hover(label, 0);
        Input.buttonsDown.Add("Fire1");
        Hover(label, 0);
        Assert.Equal(1, clicks);

        GameManager.gameController = Enums.GameController.magnetSensor;
        CardboardMagnetSensor.wasClicked = true;
        Hover(label, 0);
        Hover(label, 0);
        Assert.Equal(2, clicks);
    }

    [Fact]
    public void LookingAwayWalksThePlayerOn()
    {
        pointer.OnPointerEnter(enemyBody, hit, new Ray(), true);
        pointer.OnPointerExit(enemyBody);

        Assert.True(player.isMoving && !player.isShooting);
        Assert.Equal(Color.red, material.GetColor("_Color"));
        // Looking away resets the reticle to red, a 0.5 outer angle and the 10 m maximum distance.
        Assert.Equal(0.5f, pointer.ReticleOuterAngle);
        Assert.Equal(10f, pointer.ReticleDistanceInMeters);

        player.speed = 2;
        Time.deltaTime = 0.5f;
        player.Update();
        // Speed 2 times deltaTime 0.5 moves the player 1 unit along z from the origin.
        Assert.Equal(new Vector3(0, 0, 1), player.transform.position);

        pointer.OnPointerEnter(enemyBody, hit, new Ray(), true);
        player.Update();
        Assert.Equal(new Vector3(0, 0, 1), player.transform.position);
        // The wall is passed as interactive, yet the player walks again, so being interactive
        // alone does not start shooting.
        Hover(new GameObject("Wall"), 0);
        Assert.True(player.isMoving && !player.isShooting);
    }

    [Fact]
    public void ReticleEasesTowardItsTargetSizeAndWritesTheMaterial()
    {
        pointer.OnPointerEnter(enemyBody, hit, new Ray(), true);
        float target = 2 * Mathf.Tan(1 * Mathf.Deg2Rad);

        Time.deltaTime = 1 / 60f;
        pointer.UpdateDiameters();
        // The target is 2·tan(1°) for the 2.0 outer angle. From zero, a 1/60 s step covers 8/60 of
        // the way, and the material gets the diameter times the 5 m distance.
        Assert.Equal(target * 8 / 60, pointer.ReticleOuterDiameter, 5);
        Assert.Equal(2 * Mathf.Tan(0.75f * Mathf.Deg2Rad) * 8 / 60, pointer.ReticleInnerDiameter, 5);
        Assert.Equal(pointer.ReticleOuterDiameter * 5, material.GetFloat("_OuterDiameter"), 5);
        Assert.Equal(5f, material.GetFloat("_DistanceInMeters"));

        Time.deltaTime = 0.2f;
        pointer.UpdateDiameters();
        // A 0.2 s step would be 8 × 0.2 = 1.6 of the way, yet the diameter stops exactly at the
        // target.
        Assert.Equal(target, pointer.ReticleOuterDiameter, 5);

        pointer.GetPointerRadius(out float enterRadius, out float exitRadius);
        Assert.Equal(0, enterRadius);
        Assert.Equal(2 * Mathf.Tan(1.5f * Mathf.Deg2Rad), exitRadius, 5);
    }

    [Fact]
    public void PointerTargetClampsDepthAndNeedsAPointerTransform()
    {
        // A point behind the camera clamps to the 0.45 m minimum and one at 30 m to the 10 m
        // maximum; a non-interactive target gives the 0.5 angle.
        pointer.OnPointerEnter(enemyBody, new Vector3(0, 0, -3), new Ray(), true);
        Assert.Equal(0.45f, pointer.ReticleDistanceInMeters);
        pointer.OnPointerEnter(enemyBody, new Vector3(0, 0, 30), new Ray(), false);
        Assert.Equal(10f, pointer.ReticleDistanceInMeters);
        Assert.Equal(0.5f, pointer.ReticleOuterAngle);

        pointer.PointerTransform = null;
        // The stub's Debug.LogWarning writes to Console, so output is redirected to capture it and
        // restored before the asserts.
        TextWriter output = System.Console.Out;
        StringWriter log = new StringWriter();
        System.Console.SetOut(log);
        pointer.OnPointerEnter(enemyBody, hit, new Ray(), true);
        System.Console.SetOut(output);

        Assert.Contains("null pointer transform", log.ToString());
        // Without a pointer transform the enter is dropped, and the reticle keeps the values from
        // the previous enter.
        Assert.Equal(10f, pointer.ReticleDistanceInMeters);
        Assert.Equal(0.5f, pointer.ReticleOuterAngle);
    }
}
