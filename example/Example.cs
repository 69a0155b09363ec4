// The start: plays the engine's and the VR SDK's part for each of the scripts, and prints what they
// computed.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stands in for the frame loop: time moves only where Main adds Time.deltaTime to
/// Time.realtimeSinceStartup, and Main calls each hover, UpdateDiameters and Update itself.
/// </summary>
public static class Example
{
    public static void Main()
    {
        // The level name printed next is whatever Application.LoadLevel last recorded.
        new GameObject("Loader").AddComponent<Load>().Start();
        Console.WriteLine("Loaded level: " + Application.loadedLevelName);

        HerdSimController herd = new GameObject("Herd").AddComponent<HerdSimController>();
        herd.transform.position = new Vector3(5, 0, 20);
        herd._roamingArea = new Vector3(10, 5, 10);
        herd.OnDrawGizmos();
        // This is the first draw in Main, so index 0 is this cube. As the tests expect, it is
        // centred at the herd's (5, 0, 20) and is twice the roaming area, (20, 10, 20), in blue.
        var cube = Gizmos.wireCubes[0];
        Console.WriteLine("Roaming area: " + cube.color + " wire cube at " + cube.center + ", size " + cube.size);

        Player player = new GameObject("Player").AddComponent<Player>();
        player.shotPS = new GameObject("Shot").AddComponent<ParticleSystem>();
        new GameObject("$VRManager").AddComponent<VRManager>();
        GameObject enemyRoot = new GameObject("Zombie");
        enemyRoot.tag = "Enemy";
        Enemy enemy = enemyRoot.AddComponent<Enemy>();
        GameObject enemyBody = new GameObject("Body");
        enemyBody.transform.parent = enemyRoot.transform;
        Material material = new Material();
        GvrReticlePointerImpl pointer = new GvrReticlePointerImpl();
        pointer.MaterialComp = material;
        pointer.PointerTransform = new GameObject("Camera").transform;
        pointer.OnStart();

        Console.WriteLine("Gazing at the enemy, health " + enemy.health + ", with head tracking:");
        Vector3 hit = new Vector3(0, 1.5f, 5.5f);
        pointer.OnPointerEnter(enemyBody, hit, new Ray(), true);
        Time.deltaTime = 0.25f;
        // The loop ends only when Enemy.BulletDamage destroys the root, which the stub's Destroy
        // removes from the scene at once.
        while (GameObject.Find("Zombie") != null)
        {
            Time.realtimeSinceStartup += Time.deltaTime;
            // Health is read before the hover so that the print fires only on frames where a shot
            // landed.
            int health = enemy.health;
            pointer.OnPointerHover(enemyBody, hit, new Ray(), true);
            pointer.UpdateDiameters();
            player.Update();
            if (enemy.health < health)
            {
                Console.WriteLine(string.Format("  {0:F2} s: shot, hit effect at {1}, enemy health {2}",
                    Time.realtimeSinceStartup, player.shotPS.transform.position, enemy.health));
            }
        }
        Console.WriteLine("Enemy destroyed. Reticle: " + Reticle(pointer, material));

        pointer.OnPointerExit(enemyBody);
        GameObject wall = new GameObject("Wall");
        pointer.OnPointerHover(wall, new Vector3(0, 1.5f, 9), new Ray(), false);
        // The player stood at the origin while shooting. Four frames at speed 1 and 0.25 s each
        // walk it 1 unit, to (0, 0, 1).
        for (int frame = 0; frame < 4; frame++)
        {
            pointer.UpdateDiameters();
            player.Update();
        }
        Console.WriteLine("Looking away, the player walked to " + player.transform.position + ". Reticle: " + Reticle(pointer, material));

        GameManager.gameState = Enums.GameState.gameOver;
        Button restart = new GameObject("Restart").AddComponent<Button>();
        restart.onClick.AddListener(() => Console.WriteLine("  Restart clicked"));
        GameObject label = new GameObject("Label");
        label.transform.parent = restart.transform;
        Console.WriteLine("Game over, gazing at the Restart button for 3 s (gazeWaitTime " + pointer.gazeWaitTime + " s):");
        Vector3 buttonHit = new Vector3(0, 1.5f, 2);
        pointer.OnPointerEnter(label, buttonHit, new Ray(), true);
        // Twelve frames of 0.25 s give 3 s of gaze on the button's child label; the tests expect
        // one click however long the gaze lasts.
        for (int frame = 0; frame < 12; frame++)
        {
            Time.realtimeSinceStartup += Time.deltaTime;
            pointer.OnPointerHover(label, buttonHit, new Ray(), true);
        }
    }

    /// <summary>
    /// The stub material looks "_Color" up by key, so the pointer must have set it before this
    /// runs.
    /// </summary>
    private static string Reticle(GvrReticlePointerImpl pointer, Material material)
    {
        return string.Format("outer diameter {0:F4} at {1:F2} m, colour {2}", pointer.ReticleOuterDiameter,
            pointer.ReticleDistanceInMeters, material.GetColor("_Color"));
    }
}
