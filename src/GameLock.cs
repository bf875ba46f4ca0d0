using UnityEngine;
using System.Collections;
/// <summary>
/// GameLock Script is for avoiding hackers. There is no stable way yet to determine if the game is hacked.
/// </summary>
public static class GameLock
{
    /// <summary>
    /// This should keep the game locked, even if playerprefs are hacked.
    /// </summary>
    public static bool locked = true;

    /// <summary>
    /// Volume for the locked state
    /// </summary>
    private static float lockedVolume = -80;

    /// <summary>
    /// safe the last volume
    /// </summary>
    private static float VolumeBefore;

    /// <summary>
    /// Mutes the master volume while locked and restores it afterwards
    /// </summary>
    public static IEnumerator LockGame()
    {
        // Stores the current volume before muting, so it can be restored afterwards.
        SettingsService.SoundMgr.MainMixer.GetFloat("MasterVolume", out VolumeBefore);
        SettingsService.SoundMgr.MainMixer.SetFloat("MasterVolume", lockedVolume);

        // The loop body clears the flag, so it runs once: volume comes back after the first pass
        // and the game is locked again when the routine ends.
        while (locked)
        {
            locked = false;
            SettingsService.SoundMgr.MainMixer.SetFloat("MasterVolume", VolumeBefore);
            yield return null;
            
        }
        locked = true;
    }
}
