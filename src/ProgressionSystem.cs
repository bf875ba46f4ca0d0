using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// Class to manage/control the user progression. User progression is not monetary related.
/// It's progress focused, e.g. experience, level ups, ...
/// </summary>
public class ProgressionSystem
{
    /// <summary>
    /// Stores that user coach object and the accumulated experience points that user has currently earned.
    /// </summary>
    private Dictionary<Coach, int> m_dictCoachToAccumulatedExperience = new Dictionary<Coach, int>();

    /// <summary>
    /// Event that is fired once a coach hass gained potential experience (unapplied experience).
    /// </summary>
    public UnityEvent OnExperienceChanged = new UnityEvent();

    /// <summary>
    /// Returns the current experience that is currently accumulated in a coach managed by users.
    /// </summary>
    /// <returns>Returns the experience points that a coach has accumulated during a match.</returns>
    public int CoachToAccumulatedExperience(Coach coach)
    {
        // Initialize if user is the first time in career mode
        if (m_dictCoachToAccumulatedExperience.Count == 0)
        {
            // The dictionary is filled lazily on the first read, so it only becomes non-empty once
            // at least one user coach exists.
            Initialize();
        }

        if (m_dictCoachToAccumulatedExperience.ContainsKey(coach))
        {
            return m_dictCoachToAccumulatedExperience[coach];
        }
        else
        {
            // An unknown coach is logged and reads as zero experience, which keeps callers from
            // throwing.
            Debug.LogError(string.Format("{0} cannot find Coach (ID='{1}')", GetType(), coach.ID));

            return 0;
        }
    }

    /// <summary>
    /// Initializes the m_dictCoachToAccumulatedExperience dictionary with user coaches
    /// and zero experience.
    /// </summary>
    public void Initialize()
    {
        // Coaches that are already present keep their accumulated value, so calling this again is
        // harmless.
        var allUserCoaches = GetAllCoachesOfUsers();
        foreach (var coach in allUserCoaches)
        {
            // Add dictionary entries if the coaches does not yet exist in the dictionary
            if (!m_dictCoachToAccumulatedExperience.ContainsKey(coach))
            {
                m_dictCoachToAccumulatedExperience.Add(coach, 0);
            }
        }
    }

    /// <summary>
    /// Retrieve all user coaches from all users and return the coach
    /// objects in a list.
    /// </summary>
    /// <returns>Returns a list of all coache objects that belong to users managed by players.</returns>
    private List<Coach> GetAllCoachesOfUsers()
    {
        List<Coach> allUserCoaches = new List<Coach>();
        // There can be multiple users
        foreach (var user in GameManager.Instance.Data.Users)
        {
            // Every user must own a player coach; any other coach aborts the whole collection with
            // an exception.
            if (user.Value.UserCoach.IsPlayer)
            {
                allUserCoaches.Add(user.Value.UserCoach);
            }
            else
            {
                throw new System.Exception("PROGRESSIONSYSTEM: Coach in currentclub of user found that is not user coach!");
            }
        }

        return allUserCoaches;
    }

    /// <summary>
    /// Transfers the current coach/user experience gain to the user dictionary (m_dictCoachToAccumulatedExperience).
    /// </summary>
    /// <param name="coach">The coach of a user/player.</param>
    /// <param name="experiencePoints">The experience that a user has achieved during a season.</param>
    public void TransferExperience(Coach coach, int experiencePoints)
    {
        // The indexer throws KeyNotFoundException if the coach has not been registered yet, for
        // example when Initialize has not run.
        m_dictCoachToAccumulatedExperience[coach] += experiencePoints;
    }

    /// <summary>
    /// Transfers the accumulated experience (over the course of a season) into the coach
    /// object of a user and reset saved progression (visual only) so that the experience bar
    /// for user coach S&M fills up to 0%.
    /// </summary>
    public void SetProgression()
    {
        var allUserCoaches = GetAllCoachesOfUsers();
        for (var idxCoaches = 0; idxCoaches < allUserCoaches.Count; idxCoaches++)
        {
            // Reading through CoachToAccumulatedExperience first makes sure the dictionary is
            // initialized, and coaches with zero pending experience are skipped.
            if (CoachToAccumulatedExperience(allUserCoaches[idxCoaches]) != 0)
            {
                allUserCoaches[idxCoaches].Experience += m_dictCoachToAccumulatedExperience[allUserCoaches[idxCoaches]];
            }
        }

        // Listeners are notified after the experience is applied but before the pending values are
        // cleared, so they can still read the accumulated amounts.
        OnExperienceChanged.Invoke();

        ResetAccumulatedEXP();
    }

    /// <summary>
    /// Reset the stored progression visual values so that the coach experience bar
    /// fills up to 0%.
    /// </summary>
    private void ResetAccumulatedEXP()
    {
        var allUserCoaches = GetAllCoachesOfUsers();
        for (var idxCoaches = 0; idxCoaches < allUserCoaches.Count; idxCoaches++)
        {
            // Only non-zero entries are reset, and coaches missing from the dictionary are left
            // untouched apart from a logged error.
            if (CoachToAccumulatedExperience(allUserCoaches[idxCoaches]) != 0)
            {
                m_dictCoachToAccumulatedExperience[allUserCoaches[idxCoaches]] = 0;
            }
        }
    }
}
