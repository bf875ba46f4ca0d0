using System;

/// <summary>
/// Represents a skill of a <see cref="Club"/> with an associated progress.
/// </summary>
public class ClubSkill
{
    public Clubs.Skills.ID ID;
    public float Progress;

    public ClubSkill(Clubs.Skills.ID id, float progress)
    {
        this.ID = id;
        this.Progress = progress;
    }

}
