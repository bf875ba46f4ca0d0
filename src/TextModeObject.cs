/*
 * Holds one row of the text mode CSV as built by TextModeConfig.LoadTextModeCSV: IDs, grade and
 * morale modifiers for both sides, Duration from PAUSE (MS), Trigger, Probability and the
 * '|'-split Pool.
 */
using static Kicker;
using System.Collections.Generic;

public class TextModeObject
{
    public string ID { get; set; }

    public string LokaKey { get; set;}

    public float GradeModAttack { get; set; }

    public float GradeModDefence { get; set; }

    public int MoraleModAttack { get; set; }

    public int MoraleModDefence { get; set; }

    public int Duration { get; set; }

    public string Trigger { get; set; }

    public int Probability { get; set; }

    public List<string> Pool { get; set; }
}
