// Stand-in for the Cardboard magnet-button script. There is no magnetometer here: the caller marks a
// pull by setting wasClicked, and ResetClick consumes it.
public class CardboardMagnetSensor
{
    public static bool wasClicked;

    public static bool CheckIfWasClicked()
    {
        return wasClicked;
    }

    public static void ResetClick()
    {
        wasClicked = false;
    }
}
