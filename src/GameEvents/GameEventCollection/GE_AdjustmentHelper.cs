/*
 * Turns a game event's effects into two parts: value structs that record what will change, and a
 * parallel list of consequence lines for display. Each Create method fills a struct and returns,
 * through an out parameter, a list of pairs. Each pair is a localization key plus its
 * pre-formatted rich-text arguments. A nonzero value yields a line, and a zero or null one is
 * skipped. Nothing in the game changes until the matching Apply method is called with that struct.
 * ApplyClubAdjustment routes money through ApplyMonetaryAdjustment, and both Create methods use
 * the FormatParameter overloads to build the colored argument strings.
 */
using System.Collections.Generic;
using Enums.Medicine;
using Enums.Training;
using static GameDesignData;
using GameEvents.GameEventEnums;
using UnityEngine;
using UnityEngine.UI;

namespace GameEvents.GameEventCollection
{
    public static class GE_AdjustmentHelper
    {

        /// <summary>
        /// Bundles the optional kicker and club parts of one event outcome; a null member means
        /// that side of the outcome is absent.
        /// </summary>
        public struct Adjustments
        {
            public KickerAdjustment? kickerAdjustment;
            public ClubAdjustment? clubAdjustment;
        }

        public struct ClubAdjustment
        {
            /// <summary>
            /// Target of ApplyClubAdjustment, which dereferences it without a null check, so it
            /// must be set before applying.
            /// </summary>
            public Club club;
            public int moodBonus;
            public int teamTrust;
            public int willToWin;
            public int respect;
            public int chairmanTrust;

            /// <summary>
            /// Passed whole to the reputation manager, but shown to the player only after
            /// truncation to int in CreateClubAdjustment.
            /// </summary>
            public decimal reputation;


            /// <summary>
            /// Signed amount: positive is booked as a gain, negative as a cost of its absolute
            /// value, and zero books nothing.
            /// </summary>
            public int moneyValue;

        }


        public struct KickerAdjustment
        {

            /// <summary>
            /// Stored by reference, so later edits to the caller's list change which kickers
            /// ApplyKickerAdjustment touches.
            /// </summary>
            public List<Kicker> affectedKickers;
            /// <summary>
            /// The three stat deltas below are added to each affected kicker, so negative values
            /// reduce the stat.
            /// </summary>
            public int stamina;
            public int freshness;
            public int motivation;
            public InjuryID? injuryID;
            /// <summary>
            /// Each entry pairs an index into the skill list with an amount added to that skill's
            /// current training progress.
            /// </summary>
            public List<(int skillID, float data)> skillProgress;

        }


        
        /// <summary>
        /// Creates both the struct and its consequence lines. Any set stat, injury or skill entry
        /// reads affectedKickers.Count, and the single-kicker branch reads affectedKickers[0], so
        /// the list must then be non-null and non-empty. With more than one kicker the lines are
        /// generic; with exactly one they use the "Named" key variants, with the kicker's name as
        /// the first argument. Lines are appended in a fixed order: stamina, freshness, motivation,
        /// injury, then one line per skill entry.
        /// </summary>
        public static KickerAdjustment CreateKickerAdjustment(List<Kicker> affectedKickers, int stamina, int freshness,
            int motivation, InjuryID? injury, List<(int skillID, float data)> skillProgress, out List<(string consqID, string[] col)> consequenceList)
        {
            var adj = new KickerAdjustment();
            consequenceList = new List<(string consqID, string[] col)>();
            adj.affectedKickers = affectedKickers;
            adj.stamina = stamina;
            adj.freshness = freshness;
            adj.motivation = motivation;
            adj.injuryID = injury;
            adj.skillProgress = skillProgress;

            if (stamina != 0)
            {
                // Example: stamina -10 with three kickers gives one Stamina line with a red "-10";
                // with one kicker it gives a NamedStamina line with the name first, then "-10".
                if (affectedKickers.Count > 1)
                {
                    consequenceList.Add(("GameEvent_Consequence_Stamina", 
                        new string[]{ FormatParameter(stamina)}));
                }
                else
                {
                    consequenceList.Add(("GameEvent_Consequence_NamedStamina",  new string[]{ 
                        FormatParameter(affectedKickers[0].GetFullFormattedName(true)), 
                        FormatParameter(stamina)}));
                }
            }
            
            if (freshness != 0)
            {
                if (affectedKickers.Count > 1)
                {
                    consequenceList.Add(("GameEvent_Consequence_Freshness", 
                        new string[]{ FormatParameter(freshness)}));
                }
                else
                {
                    consequenceList.Add(("GameEvent_Consequence_NamedFreshness",  new string[]{ 
                        FormatParameter(affectedKickers[0].GetFullFormattedName(true)), 
                        FormatParameter(freshness)}));
                }
            }
            
            if (motivation != 0)
            {
                if (affectedKickers.Count > 1)
                {
                    consequenceList.Add(("GameEvent_Consequence_Motivation", 
                        new string[]{ FormatParameter(motivation)}));
                }
                else
                {
                    consequenceList.Add(("GameEvent_Consequence_NamedMotivation",  new string[]{ 
                        FormatParameter(affectedKickers[0].GetFullFormattedName(true)), 
                        FormatParameter(motivation)}));
                }
            }
            
            if(injury != null)
            {
                if (affectedKickers.Count > 1)
                {
                    // The injury name comes from the key "Injury_" plus the enum's numeric value,
                    // for example "Injury_3" for value 3; in this multi-kicker form it is passed
                    // without color or bold.
                    consequenceList.Add(("GameEvent_Consequence_MultiInjury", 
                        new string[] { SettingsService.GetLocalizedWord($"Injury_{((int)injury.Value).ToString()}")}));
                }
                else
                {
                    consequenceList.Add(("GameEvent_Consequence_Injury",  new string[]{ 
                        FormatParameter(affectedKickers[0].GetFullFormattedName(true)),
                        FormatParameter(SettingsService.GetLocalizedWord($"Injury_{((int) injury.Value).ToString()}"), Color.red)}));
                }
            }
            
            if (skillProgress != null)
            {
                // The progress amount is not shown; each entry only names its skill in green, so
                // two entries for the same skill produce two identical lines.
                foreach (var prog in skillProgress)
                {
                    if (affectedKickers.Count > 1)
                    {
                        consequenceList.Add(("GameEvent_Consequence_SkillUp",  new string[]{ 
                            FormatParameter(KickerAttributes.Config.SkillList.SkillList[prog.skillID].LocalizedSkillName, Color.green)}));

                    }
                    else
                    {
                        consequenceList.Add(("GameEvent_Consequence_NamedSkillUp",  new string[]{
                            FormatParameter(affectedKickers[0].GetFullFormattedName(true)), 
                            FormatParameter(KickerAttributes.Config.SkillList.SkillList[prog.skillID].LocalizedSkillName, Color.green)}));

                    }
                }
            }

            return adj;
        }
        
        
        
        /// <summary>
        /// Same pattern as CreateKickerAdjustment but for club-wide values, with no kicker name in
        /// any line. Lines appear in order: mood, team trust, will to win, respect, chairman trust,
        /// reputation, money.
        /// </summary>
        public static ClubAdjustment CreateClubAdjustment(Club c, int moodBonus, int teamTrust, int willToWin, int respect, int chairmanTrust,  decimal clubReputation, int moneyValue, out List<(string consqID, string[] col)> consequenceList)
        {
            var adj = new ClubAdjustment();
            consequenceList = new List<(string consqID, string[] col)>();

            adj.club = c;
            adj.moodBonus = moodBonus;
            adj.teamTrust = teamTrust;
            adj.willToWin = willToWin;
            adj.respect = respect;
            adj.chairmanTrust = chairmanTrust;
            adj.reputation = clubReputation;
            adj.moneyValue = moneyValue;

            if (moodBonus != 0)
            {
                consequenceList.Add(("GameEvent_Consequence_TeamMood", 
                    new string[]{ FormatParameter(moodBonus)}));
                
            }

            if (teamTrust != 0)
            {
                consequenceList.Add(("GameEvent_Consequence_TeamTrust", 
                    new string[]{ FormatParameter(teamTrust)}));
            }
            
            if (willToWin != 0)
            {
                 consequenceList.Add(("GameEvent_Consequence_TeamWillToWin", 
                     new string[]{ FormatParameter(willToWin)}));
            }


            if (respect != 0)
            {
                consequenceList.Add(("GameEvent_Consequence_TeamRespect", 
                    new string[]{ FormatParameter(respect)}));
            }
            
            if (chairmanTrust != 0)
            {
                 consequenceList.Add(("GameEvent_Consequence_ChairmanTrust", 
                     new string[]{ FormatParameter(chairmanTrust)}));
            }

            if (clubReputation != decimal.Zero)
            {
                 // The cast truncates toward zero, so a reputation of 2.7 is shown as "+2" and
                 // -1.5 as "-1", while the full decimal is kept in the struct.
                 consequenceList.Add(("GameEvent_Consequence_Reputation", 
                     new string[]{ FormatParameter((int) clubReputation)}));
            }
            
            
            
            if (moneyValue != 0)
            {
                // Money is formatted here instead of through FormatParameter(int), so that the
                // amount goes through the no-cents conversion while keeping the same red and green
                // scheme.
                var startColor = $"<color=#{ColorUtility.ToHtmlStringRGB(GameDesignData.Colors.GuiBase.DarkRed)}>";
                var startColorGreen = $"<color=#{ColorUtility.ToHtmlStringRGB(GameDesignData.Colors.GuiBase.DarkGreen)}>";
                var endColor = "</color>";

                var isPositive = moneyValue > 0;
                
                 // Example: 1500 gives dark green, bold "+" followed by the converted amount; -200
                 // gives dark red with no added prefix.
                 consequenceList.Add(("GameEvent_Consequence_Money", 
                     new string[]{ (isPositive ? startColorGreen : startColor) + "<b>" + (isPositive ? "+" : "") + GUIUtilities.ConvertDecimalToStringNoCents(moneyValue) +"</b>" + endColor }));
                    
            }


            return adj;
        }
        
    
   

        /// <summary>
        /// Adds every delta to every listed kicker in turn, so applying the same struct twice
        /// doubles its effect. A null list only logs a warning; an empty list does nothing.
        /// </summary>
        public static void ApplyKickerAdjustment(KickerAdjustment adj)
        {
            if (adj.affectedKickers == null)
            {
                Debug.LogWarning("List of Affected Kickers was null. Are you sure this is correct?");
                return;
            }

            foreach (var k in adj.affectedKickers)
            {
                k.Stamina += adj.stamina;
                k.Freshness += adj.freshness;
                k.Motivation += adj.motivation;
                
                if (adj.injuryID != null)
                {
                    // The injury is added separately for each kicker, so every affected kicker
                    // receives the same injury type.
                    InjuryManager.Instance.AddSpecificInjuryToKicker(k, adj.injuryID.Value, InjuryCause.Other, true);

                }

                if (adj.skillProgress != null)
                {
                    foreach (var prog in adj.skillProgress)
                    {
                        // Progress is read and written back as a sum rather than set, so the
                        // entry's data is an increment on the current value.
                        var newVal = k.Skills.GetSkillTrainingProgress(prog.skillID) + prog.data;
                        k.Skills.SetSkillTrainingProgress(prog.skillID, newVal);
                    }
                }
            }
        }
        
        /// <summary>
        /// Applies all club values unconditionally: the four stats are added, chairman trust goes
        /// through the chairmen object under the label "Event", and reputation goes through the
        /// reputation manager even when these are zero. Only money checks for zero, inside
        /// ApplyMonetaryAdjustment.
        /// </summary>
        public static void ApplyClubAdjustment(ClubAdjustment adj)
        {
            var c = adj.club;
            c.MoodBonus += adj.moodBonus;
            c.TeamTrust += adj.teamTrust;
            c.WillToWin += adj.willToWin;
            c.Respect += adj.respect;
            c.Chairmen.AddValueToChairmenTrust(adj.chairmanTrust, "Event");
            GameManager.Instance.ReputationMgr.AddBonusReputationToClub(c, adj.reputation);

            ApplyMonetaryAdjustment(adj.moneyValue);
        }

        public static void ApplyMonetaryAdjustment(int amount)
        {
            //No money affected 
            if (amount == 0) return;
            
            //Money was taken away
            if (amount < 0)
            {
                // Costs take a positive amount, so the sign is dropped here; -250 books a cost of
                // 250. Both bookings are stamped with the calendar's current date.
                GameManager.Instance.Finances.ExecuteCost("Event", Mathf.Abs(amount),
                    FinanceManager.BookingType.Other, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp());
            }
            //Money happy!
            else if (amount > 0)
            {
                GameManager.Instance.Finances.ExecuteGain("Event", amount, FinanceManager.BookingType.Other,
                    GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp());
            }
        }

        /// <summary>
        /// Colors positive values dark green and zero or negative values dark red. The "+" is added
        /// only for positives when addPrefix is set, while negatives keep the minus from the
        /// number's own text. Example: 5 becomes the green tag, "&lt;b&gt;+5&lt;/b&gt;", then
        /// "&lt;/color&gt;"; 0 becomes a red "0".
        /// </summary>
        public static string FormatParameter(int val,bool addPrefix = true, bool bold = true)
        {
            var startColor = $"<color=#{ColorUtility.ToHtmlStringRGB(GameDesignData.Colors.GuiBase.DarkRed)}>";
            var startColorPlus = $"<color=#{ColorUtility.ToHtmlStringRGB(GameDesignData.Colors.GuiBase.DarkGreen)}>";
            var endColor = "</color>";

            var startBold = "<b>";
            var endBold = "</b>";

            var isPositive = val > 0;
            return (isPositive ? startColorPlus : startColor) +
                   (bold ? startBold : "") + (isPositive && addPrefix ? "+" : "") + val + (bold ? endBold : "") + endColor;

        }


        /// <summary>
        /// Colors a text argument: a null color defaults to blue, and red, green and blue are
        /// swapped for the GUI's dark variants, while any other color is used as given. Black alone
        /// suppresses the color tags entirely, leaving at most the bold tags.
        /// </summary>
        public static string FormatParameter(string str, Color? color = null,bool bold = true)
        {
            var g = GameDesignData.Colors.GuiBase;
            color ??= Color.blue;
            Color col = color == Color.red ? g.DarkRed : color == Color.green ? g.DarkGreen : color == Color.blue ? g.DarkBlue : color.Value;

            // The black test uses the requested color, not the mapped one, so only an explicit
            // black skips the tags.
            var addColor = color != Color.black;
            var startColor = $"<color=#{ColorUtility.ToHtmlStringRGB(col)}>";
            var endColor = "</color>";

            var startBold = "<b>";
            var endBold = "</b>";

            return (addColor ? startColor : "") + (bold ? startBold : "") + str + (bold ? endBold : "") + (addColor ? endColor : "");
        }

       




    }

    
    
}
