/*
 * Holds the game state and controller as statics, read and set without an instance.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static Enums.GameState gameState;
    public static Enums.GameController gameController;
}
