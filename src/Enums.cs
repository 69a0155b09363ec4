/// <summary>
/// Groups the game-state and controller enumerations that GameManager stores.
/// </summary>
public class Enums
{
    public enum GameState { play, gameOver, missionCompleted }

    public enum GameController { headtrackVR, gamepad, magnetSensor }
}
