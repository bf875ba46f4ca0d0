using UnityEngine;

/// <summary>
/// KeyBoardChecks are used in different methods of the game. 
/// This class will bundle the Main checks to not hardcode the keys
/// </summary>
public static class KeyBoardChecks
{
    /// <summary>
    /// This method checks if the GameLock Keys were pressed
    /// </summary>
    /// <returns>
    /// true, if keypad 2 and t are held and a is released. 
    /// </returns>
    public static bool GameLockKeys()
    {
        // A is checked on release, so all three conditions hold for just one frame; T and keypad 2
        // must still be held at that moment.
        return (Input.GetKey(KeyCode.Keypad2) && Input.GetKey(KeyCode.T) && Input.GetKeyUp(KeyCode.A));
    }
    /// <summary>
    /// This method checks for pressing the tab eky 
    /// </summary>
    /// <returns>true, if tab key was pressed</returns>
    public static bool TabToSelectable()
    {
        // True only in the frame the key goes down; holding the key does not repeat it.
        return Input.GetKeyDown(KeyCode.Tab);
    }
    /// <summary>
    /// This method checks for pressing the esc key
    /// </summary>
    /// <returns>true, if escape key was pressed</returns>
    public static bool CloseMenu()
    {
        return Input.GetKeyDown(KeyCode.Escape) ? true : false;
    }
    /// <summary>
    /// This method checks for releasing the Insert key
    /// </summary>
    /// <returns>
    /// True, if Insert key has been released.
    /// </returns>
    public static bool TakeScreenShot()
    {
        // Fires when the key is released, not when it is pressed.
        return Input.GetKeyUp(KeyCode.Insert);
    }

    /// <summary>
    /// This method checks if the right mouse button has been pressed this frame.
    /// Used to reset a position on the map.
    /// </summary>
    /// <returns> True if pressed, false if not. </returns>
    public static bool WorldMapControlZoomToDefaultClick()
    {
        return Input.GetKeyDown(KeyCode.Mouse1);
    }

    /// <summary>
    /// This method checks if the left mouse button has been pressed this frame.
    /// Used to choose a position on the map.
    /// </summary>
    /// <returns> True if pressed, false if not. </returns>
    public static bool WorldMapControlZoomToMousePositionClick()
    {
        return Input.GetKeyDown(KeyCode.Mouse0);
    }

    /// <summary>
    /// This method checks if the enter or return key has been pressed last frame.
    /// </summary>
    /// <returns>True if has been pressed.</returns>
    public static bool SubmitJerseyNumber()
    {
        // The main Return key and the keypad Enter key both count.
        return (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter));
    }

}
