/*
 * Fills the personal quest screen from the current user's quest data. It covers the league,
 * national cup and international cup season goals, side quests for the next league opponent, and
 * the club and finances, stadium and infrastructure, and squad and youth goals.
 * InitPersonalQuestGUI must run first: it stores the game data and the user in fields and reads
 * the club's league standing, then SetupQuestDescriptions walks each quest list for that user. In
 * each list the quest ID picks a fixed label slot, the localized phrase gets its XXX or YYY
 * placeholders filled, and the value label shows either the experience reward or a localized
 * completed word. The league bars use the stored standing, while the cup bars use each quest's
 * grade counters.
 */
using System.Collections.Generic;
using System;
using Career.Quest;
using static Kicker;
using StadiumSpace;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The personal quest GUI.
/// This class is responsible for:
/// - providing the data and set up the visuals of the personal quests.
/// </summary>
public class PersonalQuestGUI : MonoBehaviour
{
    /// <summary>
    /// Serializable so the Inspector can fill one label group per panel. Each quest ID is written
    /// into a fixed index of these arrays, so each array needs at least as many assigned elements
    /// as the highest slot used for that panel, or the write throws IndexOutOfRangeException.
    /// </summary>
    [System.Serializable]
    public struct QuestEntry
    {
        /// <summary>
        /// Headline line of the panel, used for the objective-style quest of each group (season
        /// objective, balance, stadium, squad).
        /// </summary>
        public TextMeshProUGUI MainQuestText;
        public TextMeshProUGUI MainQuestValue;
        /// <summary>
        /// Secondary quest descriptions; index 0 and 1 are filled by specific quest IDs in
        /// SetupQuestDescriptions, and no other index is written.
        /// </summary>
        public TextMeshProUGUI[] GradedQuestTexts;
        /// <summary>
        /// Reward or completed text that pairs with the description at the same index of
        /// GradedQuestTexts.
        /// </summary>
        public TextMeshProUGUI[] GradedQuestValues;
        /// <summary>
        /// Fill bars at the same indices; only the league panel (slots 0 and 1) and the two cup
        /// panels (slot 0) ever set a bar, so bars of the other panels are left as authored.
        /// </summary>
        public CellComponentFillBar[] GradedQuestProgress;
    }

    #region Season Quests

    /// <summary>
    /// The three season panels, one per competition; each gets its slots from a separate quest list
    /// keyed by content type.
    /// </summary>
    [Header("Saison Quests")]
    [Space(5f)]
    [SerializeField]
    private QuestEntry LeagueSeasonQuest;
    [SerializeField]
    private QuestEntry NationalCupSeasonQuest;
    [SerializeField]
    private QuestEntry InternationalCupSeasonQuest;

    #endregion

    #region NextEnemyPanel

    /// <summary>
    /// Opponent block: crest, club name, and the parallel side quest arrays, or the NoNextMatch
    /// object when no league match is coming.
    /// </summary>
    [Header("Next Enemy Panel")]
    [Space(5f)]
    [SerializeField]
    GameObject NoNextMatch;
    /// <summary>
    /// Toggled together with its parent transform's game object, so the parent must be the
    /// container that should vanish when there is no next match.
    /// </summary>
    [SerializeField]
    private Image NextEnemyClubCrest;
    [SerializeField]
    private TextMeshProUGUI NextEnemyClubName;
    /// <summary>
    /// Parallel to NextEnemySideQuestValues; its length caps how many next-enemy quests are shown,
    /// so the values array must be at least as long.
    /// </summary>
    [SerializeField]
    private TextMeshProUGUI[] NextEnemySideQuestTexts;
    [SerializeField]
    private TextMeshProUGUI[] NextEnemySideQuestValues;

    #endregion

    #region Club & Finances Quest Panel

    /// <summary>
    /// The club and finances entry uses MainQuest for the balance quest, slot 0 for sponsoring and
    /// slot 1 for transfers.
    /// </summary>
    [Header("Club & Finances Quest Panel")]
    [Space(5f)]
    [SerializeField]
    private QuestEntry ClubAndFinancesQuestTexts;

    #endregion

    #region Stadium & Infrastructure Panel

    [Header("Stadium & Infrastructure Panel")]
    [Space(5f)]
    [SerializeField]
    private QuestEntry StadiumAndInfrastructureQuestTexts;

    #endregion

    #region SquadAndYouthPanel

    [Header("Squad & Youth Panel")]
    [Space(5f)]
    [SerializeField]
    private QuestEntry SquadAndYouthQuestTexts;
    #endregion

    /// <summary>
    /// Game data read once in InitPersonalQuestGUI; SetupQuestDescriptions takes every quest list
    /// from its Quests table, indexed first by user ID and then by content type.
    /// </summary>
    private CoreData _coreData;
    /// <summary>
    /// The user whose ID selects the quest lists and whose next league opponent is looked up.
    /// </summary>
    private User _user;
    /// <summary>
    /// Standing of the user's club, captured before the quests are drawn; its Points and GoalsFor
    /// drive the two league progress bars.
    /// </summary>
    private ContenderStats _contenderStats;

    /// <summary>
    /// Initializes the <see cref="PersonalQuestGUI"/>.
    /// </summary>
    /// <param name="user">The current <see cref="User"/>.</param>
    public void InitPersonalQuestGUI(User user)
    {
        // Both fields must be set before SetupQuestDescriptions, which reads them without null
        // checks.
        _coreData = GameManager.Instance.Data;
        _user = user;
        
        // We use this one for the current position and points, we need to get this before we setup the quest descriptions
        // Because in case we're on the end of the calendar we will change the current latest statistics.
        _contenderStats = GetCurrentContenderStats();

        // Every label is rewritten from current data on each call, so calling this again after
        // quest progress refreshes the screen.
        SetupQuestDescriptions();
    }

    /// <summary>
    /// Sets up the descriptions and data for all quests.
    /// </summary>
    private void SetupQuestDescriptions()
    {
        // Sets up league season quests
        List<Quest> leagueSeasonQuests = _coreData.Quests[_user.userID][Career.Quest.QuestContentTypes.SeasonLeague];

        // We don't have any active quests for this season?
        if (leagueSeasonQuests is null || leagueSeasonQuests.Count == 0)
        {
            // Returning here skips every later section, so the cup, next-enemy and other panels
            // keep whatever they showed before when the user has no league quests.
            return;
        }

        // The typed foreach casts each element to SeasonLeagueQuest; an element of another type
        // throws InvalidCastException.
        foreach (SeasonLeagueQuest quest in leagueSeasonQuests)
        {
            SeasonLeagueGradedQuest gradedQuest;
            string description;

            // IDs not listed in this switch are ignored, leaving their labels untouched.
            switch (quest.ID)
            {
                case SeasonLeagueQuestIDs.SeasonObjective:
                    // With a description key the text reads as the localized objective word, a
                    // colon, then the localized phrase; without one a single dash stands in.
                    LeagueSeasonQuest.MainQuestText.text = quest.DescriptionLocaKey is null
                        ? "-"
                        : SettingsService.GetLocalizedText(nameof(LocalizationManager.Words.SeasonalObjective),
                              LocalizationManager.Category.Words) + ": " + SettingsService.GetLocalizedText(
                              quest.DescriptionLocaKey, LocalizationManager.Category.Phrases);

                    // IsQuestCompleted decides between showing the reward, for example "250" plus
                    // the localized experience token, and the localized completed word followed by
                    // "!".
                    if (!quest.IsQuestCompleted())
                    {
                        LeagueSeasonQuest.MainQuestValue.text = quest.ExperienceReward.ToString() + " " +
                                                                SettingsService.GetLocalizedText(
                                                                    nameof(LocalizationManager.Tokens
                                                                        .ExperiencePoints),
                                                                    LocalizationManager.Category.Tokens);
                    }
                    else
                    {
                        LeagueSeasonQuest.MainQuestValue.text = SettingsService.GetLocalizedText(
                                                                    nameof(LocalizationManager.Words.Completed),
                                                                    LocalizationManager.Category.Words) + "!";
                    }

                    break;

                // The points quest always goes to slot 0 of the league entry and the goals quest
                // to slot 1, so the panel layout depends on these IDs rather than list order.
                case SeasonLeagueQuestIDs.Points:
                    // We know its a graded quest
                    gradedQuest = (SeasonLeagueGradedQuest)quest;

                    // Both graded branches cast the quest to SeasonLeagueGradedQuest to reach
                    // WinCondition; a points or goals quest of another runtime type would throw
                    // here.
                    description = gradedQuest.DescriptionLocaKey is null
                        ? "-"
                        : SettingsService.GetLocalizedText(gradedQuest.DescriptionLocaKey,
                            LocalizationManager.Category.Phrases);

                    // Replace the XXX with the points win condition
                    description = description.Replace("XXX", gradedQuest.WinCondition.ToString());
                    // A missing key leaves "-", which has no XXX, so the Replace above leaves it
                    // as is.
                    LeagueSeasonQuest.GradedQuestTexts[0].text = description;

                    if (!quest.IsQuestCompleted())
                    {
                        LeagueSeasonQuest.GradedQuestValues[0].text = gradedQuest.ExperienceReward.ToString() + " " +
                                                                      SettingsService.GetLocalizedText(
                                                                          nameof(LocalizationManager.Tokens
                                                                              .ExperiencePoints),
                                                                          LocalizationManager.Category.Tokens);
                    }
                    else
                    {
                        LeagueSeasonQuest.GradedQuestValues[0].text = SettingsService.GetLocalizedText(
                                                                          nameof(LocalizationManager.Words.Completed),
                                                                          LocalizationManager.Category.Words) + "!";
                    }

                    // The fraction is float division of the stored standing by the target, for
                    // example 34 points against a target of 50 gives 0.68; above the target it
                    // exceeds 1, and a zero target gives infinity or NaN.
                    LeagueSeasonQuest.GradedQuestProgress[0]
                        .SetForegroundFillBar(_contenderStats.Points / (float)gradedQuest.WinCondition);

                    break;

                // Same shape as the points branch, but slot 1 and the club's goals scored instead
                // of points.
                case SeasonLeagueQuestIDs.Goals:
                    // We know its a graded quest
                    gradedQuest = (SeasonLeagueGradedQuest)quest;

                    description = gradedQuest.DescriptionLocaKey is null
                        ? "-"
                        : SettingsService.GetLocalizedText(gradedQuest.DescriptionLocaKey,
                            LocalizationManager.Category.Phrases);

                    // Replace the XXX with the goals win condition
                    description = description.Replace("XXX", gradedQuest.WinCondition.ToString());
                    // For a goals target of 60 the phrase's XXX becomes "60".
                    LeagueSeasonQuest.GradedQuestTexts[1].text = description;

                    if (!quest.IsQuestCompleted())
                    {
                        LeagueSeasonQuest.GradedQuestValues[1].text = gradedQuest.ExperienceReward.ToString() + " " +
                                                                      SettingsService.GetLocalizedText(
                                                                          nameof(LocalizationManager.Tokens
                                                                              .ExperiencePoints),
                                                                          LocalizationManager.Category.Tokens);
                    }
                    else
                    {
                        LeagueSeasonQuest.GradedQuestValues[1].text = SettingsService.GetLocalizedText(
                                                                          nameof(LocalizationManager.Words.Completed),
                                                                          LocalizationManager.Category.Words) + "!";
                    }

                    // For example 45 goals scored against a target of 60 gives a fill of 0.75.
                    LeagueSeasonQuest.GradedQuestProgress[1]
                        .SetForegroundFillBar(_contenderStats.GoalsFor / (float)gradedQuest.WinCondition);
                    break;
            }
        }

        // Sets up national cup season quests
        List<Quest> nationalSeasonQuests = _coreData.Quests[_user.userID][Career.Quest.QuestContentTypes.SeasonNational];

        // Unlike the league list, this one is used without a null or empty check; an empty list
        // leaves the national panel as it was.
        foreach (SeasonNationalQuest quest in nationalSeasonQuests)
        {
            switch (quest.ID)
            {
                case SeasonNationalCupQuestIDs.SeasonObjective:

                    // The text follows the league objective format: localized objective word,
                    // colon, localized phrase, or "-" when there is no key.
                    NationalCupSeasonQuest.MainQuestText.text = quest.DescriptionLocaKey is null
                        ? "-"
                        : SettingsService.GetLocalizedText(nameof(LocalizationManager.Words.SeasonalObjective),
                              LocalizationManager.Category.Words) + ": " + SettingsService.GetLocalizedText(
                              quest.DescriptionLocaKey, LocalizationManager.Category.Phrases);

                    // This value ignores completion: it shows "0" plus the experience token when
                    // there is no key, and the reward otherwise, never the completed word.
                    NationalCupSeasonQuest.MainQuestValue.text = quest.DescriptionLocaKey is null
                        ? "0 " + SettingsService.GetLocalizedText(nameof(LocalizationManager.Tokens.ExperiencePoints),
                            LocalizationManager.Category.Tokens)
                        : quest.ExperienceReward.ToString() + " " + SettingsService.GetLocalizedText(
                            nameof(LocalizationManager.Tokens.ExperiencePoints),
                            LocalizationManager.Category.Tokens);
                    break;

                case SeasonNationalCupQuestIDs.CupRound:
                    // The variables declared in this case are scoped to the whole switch, so the
                    // international loop declares its own separately in its own switch.
                    SeasonNationalGradedQuest gradedQuest = (SeasonNationalGradedQuest)quest;

                    string description = gradedQuest.DescriptionLocaKey is null
                        ? "-"
                        : SettingsService.GetLocalizedText(gradedQuest.DescriptionLocaKey,
                            LocalizationManager.Category.Phrases);

                    // Replace the XXX with the win condition text (i.e. WIN the cup), it would be positive if the ID is correct
                    description = description.Replace("XXX", gradedQuest.WinCondition.ToString());
                    // The win condition's ToString output replaces XXX, so its text form is what
                    // the player sees in the sentence.
                    NationalCupSeasonQuest.GradedQuestTexts[0].text = description;

                    // An incomplete quest with no description key shows a zero reward instead of
                    // its stored ExperienceReward.
                    if (!quest.IsQuestCompleted())
                    {
                        NationalCupSeasonQuest.GradedQuestValues[0].text = gradedQuest.DescriptionLocaKey is null
                            ? "0 " + SettingsService.GetLocalizedText(nameof(LocalizationManager.Tokens.ExperiencePoints),
                                  LocalizationManager.Category.Tokens)
                            : gradedQuest.ExperienceReward.ToString() + " " + SettingsService.GetLocalizedText(
                                  nameof(LocalizationManager.Tokens.ExperiencePoints),
                                  LocalizationManager.Category.Tokens);
                    }
                    else
                    {
                        NationalCupSeasonQuest.GradedQuestValues[0].text = SettingsService.GetLocalizedText(
                                                                               nameof(
                                                                                   LocalizationManager.Words.Completed),
                                                                               LocalizationManager.Category.Words) +
                                                                           "!";
                    }

                    // The bar follows the description key rather than completion, so a completed
                    // cup quest with a key still shows its grade bar.
                    if (gradedQuest.DescriptionLocaKey is not null)
                    {
                        NationalCupSeasonQuest.GradedQuestProgress[0].gameObject.SetActive(true);
                        // Grade progress is CurGrade over TotalGradesCount as floats, for example
                        // round 2 of 5 gives 0.4; a zero total yields infinity or NaN.
                        NationalCupSeasonQuest.GradedQuestProgress[0].SetForegroundFillBar(
                            (float)gradedQuest.CurGrade /
                            (float)gradedQuest.TotalGradesCount);
                    }
                    else
                    {
                        // The bar is hidden here and activated again by the branch above on a
                        // later call that has a description key.
                        NationalCupSeasonQuest.GradedQuestProgress[0].gameObject.SetActive(false);
                    }

                    break;
            }
        }

        // Sets up international quests
        List<Quest> internationalSeasonQuests =
            _coreData.Quests[_user.userID][Career.Quest.QuestContentTypes.SeasonInternational];

        // The international loop treats a literal "-" key the same as no key, which the national
        // loop does not.
        foreach (SeasonInternationalQuest quest in internationalSeasonQuests)
        {
            switch (quest.ID)
            {
                case SeasonInternationalQuestIDs.SeasonObjective:

                    // Some clubs from first divisions has no enemy: no dfb, no uefa -> hide it
                    if (quest.DescriptionLocaKey == null)
                    {
                        // A missing key and a "-" key both end with the same dash text; only a
                        // real key is localized.
                        InternationalCupSeasonQuest.MainQuestText.text = "-";
                    }
                    else if (!quest.DescriptionLocaKey.Equals("-"))
                    {
                        // Only a key other than "-" reaches the localizer, so "-" is never looked
                        // up as a phrase.
                        InternationalCupSeasonQuest.MainQuestText.text = SettingsService.GetLocalizedText(
                                                                             nameof(LocalizationManager.Words
                                                                                 .SeasonalObjective),
                                                                             LocalizationManager.Category.Words) +
                                                                         ": " + SettingsService.GetLocalizedText(
                                                                             quest.DescriptionLocaKey,
                                                                             LocalizationManager.Category.Phrases);
                    }
                    else
                    {
                        InternationalCupSeasonQuest.MainQuestText.text = "-";
                    }

                    // Completion is checked regardless of the description, so a quest without a
                    // key can still show its reward or the completed word.
                    if (!quest.IsQuestCompleted())
                    {
                        InternationalCupSeasonQuest.MainQuestValue.text = quest.ExperienceReward.ToString() + " " +
                                                                          SettingsService.GetLocalizedText(
                                                                              nameof(LocalizationManager.Tokens
                                                                                  .ExperiencePoints),
                                                                              LocalizationManager.Category.Tokens);
                    }
                    else
                    {
                        InternationalCupSeasonQuest.MainQuestValue.text = SettingsService.GetLocalizedText(
                                                                              nameof(LocalizationManager.Words
                                                                                  .Completed),
                                                                              LocalizationManager.Category.Words) +
                                                                          "!";
                    }

                    break;

                case SeasonInternationalQuestIDs.CupRound:
                    // The graded cast sits outside the key check, so it runs for every CupRound
                    // quest, with or without a description.
                    SeasonInternationalGradedQuest gradedQuest = (SeasonInternationalGradedQuest)quest;

                    // Some clubs from first divisions has no enemy: no dfb, no uefa -> hide it
                    if (gradedQuest.DescriptionLocaKey != null && !gradedQuest.DescriptionLocaKey.Equals("-"))
                    {
                        // Here the key is known to be present and not "-", so no dash fallback is
                        // needed before the XXX replacement.
                        string description = SettingsService.GetLocalizedText(gradedQuest.DescriptionLocaKey,
                            LocalizationManager.Category.Phrases);

                        // Replace the XXX with the win condition text (i.e. WIN the cup), it would be positive if the ID is correct
                        description = description.Replace("XXX", gradedQuest.WinCondition.ToString());
                        InternationalCupSeasonQuest.GradedQuestTexts[0].text = description;

                        InternationalCupSeasonQuest.GradedQuestProgress[0].gameObject.SetActive(true);
                        InternationalCupSeasonQuest.GradedQuestProgress[0].SetForegroundFillBar((float)gradedQuest.CurGrade /
                            (float)gradedQuest.TotalGradesCount);
                    }
                    else
                    {
                        // The dash text and the hidden bar go together, so the slot looks empty
                        // apart from its value label.
                        InternationalCupSeasonQuest.GradedQuestTexts[0].text = "-";
                        InternationalCupSeasonQuest.GradedQuestProgress[0].gameObject.SetActive(false);
                    }

                    if (!quest.IsQuestCompleted())
                    {
                        InternationalCupSeasonQuest.GradedQuestValues[0].text = gradedQuest.ExperienceReward.ToString() + " " +
                                                                                SettingsService.GetLocalizedText(
                                                                                    nameof(LocalizationManager.Tokens
                                                                                        .ExperiencePoints),
                                                                                    LocalizationManager.Category.Tokens);
                    }
                    else
                    {
                        InternationalCupSeasonQuest.GradedQuestValues[0].text = SettingsService.GetLocalizedText(
                                                                                    nameof(LocalizationManager.Words
                                                                                        .Completed),
                                                                                    LocalizationManager.Category.Words) +
                                                                                "!";
                    }

                    break;
            }
        }

        // NextEnemyPanel Quest
        Club nextMatchClub = Utils.ClubHelper.GetNextLeagueMatchClub(_user);

        // The opponent comes from a club helper given the user; a null result means no upcoming
        // league match.
        if (nextMatchClub is not null)
        {
            // The crest's parent is reactivated first because the else branch hides it, and
            // children of an inactive parent stay invisible.
            NextEnemyClubCrest.transform.parent.gameObject.SetActive(true);
            NextEnemyClubCrest.gameObject.SetActive(true);
            NextEnemyClubCrest.overrideSprite = nextMatchClub.TeamLogo;

            NextEnemyClubName.gameObject.SetActive(true);
            NextEnemyClubName.text = nextMatchClub.Name;

            NoNextMatch.SetActive(false);
        }
        else
        {
            // Crest, name and their parent are all hidden and NoNextMatch shown instead; the side
            // quest loop below still runs either way.
            NextEnemyClubCrest.gameObject.SetActive(false);
            NextEnemyClubName.gameObject.SetActive(false);
            // With no next league match, the crest's parent container is hidden as well. The match
            // branch above reactivates that parent on later calls when a match exists.
            NextEnemyClubCrest.transform.parent.gameObject.SetActive(false);
            NoNextMatch.SetActive(true);
        }

        // Quests are taken in list order; the first one fills label 0, the second label 1, and so
        // on.
        List<Quest> nextMatchQuests = _coreData.Quests[_user.userID][Career.Quest.QuestContentTypes.NextEnemy];
        for (int i = 0; i < nextMatchQuests.Count; i++)
        {
            // The cast runs before the bounds check, so each element, including the ones past the
            // label count, must be a NextEnemyQuest.
            NextEnemyQuest quest = (NextEnemyQuest)nextMatchQuests[i];
            // Quests beyond the number of text labels are not shown; with three labels and five
            // quests, indices 3 and 4 stop the loop.
            if (i >= this.NextEnemySideQuestTexts.Length)
            {
                break;
            }

            NextEnemySideQuestTexts[i].text = quest.DescriptionLocaKey is null
                ? "-"
                : SettingsService.GetLocalizedText(quest.DescriptionLocaKey, LocalizationManager.Category.Phrases);
            // The completion check below overwrites this value in every case, so the final text is
            // either the reward or the completed word.
            NextEnemySideQuestValues[i].text = quest.ExperienceReward.ToString() + " " +
                                               SettingsService.GetLocalizedText(
                                                   nameof(LocalizationManager.Tokens.ExperiencePoints),
                                                   LocalizationManager.Category.Tokens);

            // The reward text reads, for example, "100" plus the localized experience token; a
            // completed quest shows the completed word and "!".
            if (!quest.IsQuestCompleted())
            {
                NextEnemySideQuestValues[i].text = quest.ExperienceReward.ToString() + " " +
                                                   SettingsService.GetLocalizedText(
                                                       nameof(LocalizationManager.Tokens.ExperiencePoints),
                                                       LocalizationManager.Category.Tokens);
            }
            else
            {
                NextEnemySideQuestValues[i].text = SettingsService.GetLocalizedText(
                                                       nameof(LocalizationManager.Words.Completed),
                                                       LocalizationManager.Category.Words) + "!";
            }
        }

        // Club & Finances ET Quests
        List<Quest> clubAndFinancesQuests = _coreData.Quests[_user.userID][Career.Quest.QuestContentTypes.ClubAndFinances];

        // Balance fills the main line, sponsoring slot 0 and transfer slot 1, whatever their order
        // in the list.
        foreach (ClubAndFinancesQuest quest in clubAndFinancesQuests)
        {
            switch (quest.ID)
            {
                case ClubAndFinancesQuestIDs.Bilance:
                    // The balance text uses the same objective prefix as the season objectives,
                    // with "-" when no key is set.
                    ClubAndFinancesQuestTexts.MainQuestText.text = quest.DescriptionLocaKey == null
                        ? "-"
                        : SettingsService.GetLocalizedText(nameof(LocalizationManager.Words.SeasonalObjective),
                              LocalizationManager.Category.Words) + ": " + SettingsService.GetLocalizedText(
                              quest.DescriptionLocaKey, LocalizationManager.Category.Phrases);

                    if (!quest.IsQuestCompleted())
                    {
                        ClubAndFinancesQuestTexts.MainQuestValue.text = quest.ExperienceReward.ToString() + " " +
                                                                        SettingsService.GetLocalizedText(
                                                                            nameof(LocalizationManager.Tokens
                                                                                .ExperiencePoints),
                                                                            LocalizationManager.Category.Tokens);
                    }
                    else
                    {
                        ClubAndFinancesQuestTexts.MainQuestValue.text = SettingsService.GetLocalizedText(
                                                                            nameof(LocalizationManager.Words.Completed),
                                                                            LocalizationManager.Category.Words) + "!";
                    }

                    break;

                // The sponsoring phrase is shown without placeholder replacement, so any
                // placeholder in it stays literal.
                case ClubAndFinancesQuestIDs.Sponsoring:
                    ClubAndFinancesQuestTexts.GradedQuestTexts[0].text = quest.DescriptionLocaKey is null
                        ? "-"
                        : SettingsService.GetLocalizedText(quest.DescriptionLocaKey,
                            LocalizationManager.Category.Phrases);

                    if (!quest.IsQuestCompleted())
                    {
                        ClubAndFinancesQuestTexts.GradedQuestValues[0].text = quest.ExperienceReward.ToString() +
                                                                              " " + SettingsService.GetLocalizedText(
                                                                                  nameof(LocalizationManager.Tokens
                                                                                      .ExperiencePoints),
                                                                                  LocalizationManager.Category.Tokens);
                    }
                    else
                    {
                        ClubAndFinancesQuestTexts.GradedQuestValues[0].text = SettingsService.GetLocalizedText(
                                                                                  nameof(LocalizationManager.Words
                                                                                      .Completed),
                                                                                  LocalizationManager.Category.Words) +
                                                                              "!";
                    }

                    break;

                // The declaration of description here is scoped to the whole switch; no other case
                // of this switch uses it.
                case ClubAndFinancesQuestIDs.Transfer:

                    string description = quest.DescriptionLocaKey is null
                        ? "-"
                        : SettingsService.GetLocalizedText(quest.DescriptionLocaKey,
                            LocalizationManager.Category.Phrases);

                    // The win condition is rounded to a whole number before insertion, for example
                    // 12.6 becomes "13", so fractional targets never appear in the sentence.
                    description = description.Replace("XXX", Mathf.RoundToInt(quest.WinCondition).ToString());
                    ClubAndFinancesQuestTexts.GradedQuestTexts[1].text = description;

                    if (!quest.IsQuestCompleted())
                    {
                        ClubAndFinancesQuestTexts.GradedQuestValues[1].text = quest.ExperienceReward.ToString() + " " +
                                                                              SettingsService.GetLocalizedText(
                                                                                  nameof(LocalizationManager.Tokens
                                                                                      .ExperiencePoints),
                                                                                  LocalizationManager.Category.Tokens);
                    }
                    else
                    {
                        ClubAndFinancesQuestTexts.GradedQuestValues[1].text = SettingsService.GetLocalizedText(
                                                                                  nameof(LocalizationManager.Words
                                                                                      .Completed),
                                                                                  LocalizationManager.Category.Words) +
                                                                              "!";
                    }

                    break;
            }
        }

        // Stadium & Infrastructure ET Quests
        List<Quest> stadiumAndInfrastructureQuests =
            _coreData.Quests[_user.userID][Career.Quest.QuestContentTypes.StadiumAndInfrastructure];

        // Stadium fills the main line, club grounds slot 0 and merchandise slot 1.
        foreach (StadiumAndInfrastructureQuest quest in stadiumAndInfrastructureQuests)
        {
            string description;

            switch (quest.ID)
            {
                case StadiumAndInfrastructureQuestIDs.Stadium:
                    // A missing key and a "-" key both produce a plain dash; only a real key gets
                    // its placeholders filled.
                    if (quest.DescriptionLocaKey != null && !quest.DescriptionLocaKey.Equals("-"))
                    {
                        // The target is converted to an integer and cast to the stadium interior
                        // enum, whose localization key names the area in the Words category.
                        string interiorAreaName = SettingsService.GetLocalizedText(
                            ((Stadium.InteriorID)Convert.ToInt32(quest.Target)).GetLocalizationKey(),
                            LocalizationManager.Category.Words);
                        description = SettingsService.GetLocalizedText(quest.DescriptionLocaKey,
                            LocalizationManager.Category.Phrases);
                        // YYY is replaced before XXX, so the inserted area name is not scanned for
                        // YYY afterwards and stays intact.
                        description = description.Replace("YYY", quest.WinCondition.ToString());
                        description = description.Replace("XXX", interiorAreaName);
                    }
                    else
                    {
                        description = "-";
                    }

                    StadiumAndInfrastructureQuestTexts.MainQuestText.text = description;

                    if (!quest.IsQuestCompleted())
                    {
                        StadiumAndInfrastructureQuestTexts.MainQuestValue.text = quest.ExperienceReward.ToString() + " " +
                                                                                 SettingsService.GetLocalizedText(
                                                                                     nameof(LocalizationManager.Tokens
                                                                                         .ExperiencePoints),
                                                                                     LocalizationManager.Category
                                                                                         .Tokens);
                    }
                    else
                    {
                        StadiumAndInfrastructureQuestTexts.MainQuestValue.text = SettingsService.GetLocalizedText(
                                                                                     nameof(LocalizationManager.Words
                                                                                         .Completed),
                                                                                     LocalizationManager.Category
                                                                                         .Words) + "!";
                    }

                    break;

                // Club grounds follows the stadium branch but names a building instead of an
                // interior area.
                case StadiumAndInfrastructureQuestIDs.ClubGrounds:
                    if (quest.DescriptionLocaKey != null && !quest.DescriptionLocaKey.Equals("-"))
                    {
                        // A null target yields "-" for the building name, so the sentence still
                        // renders with a dash in place of XXX.
                        string buildingName = quest.Target == null
                            ? "-"
                            : SettingsService.GetLocalizedText(
                                ((Stadium.BuildingID)Convert.ToInt32(quest.Target)).GetLocalizationKey(),
                                LocalizationManager.Category.Words);

                        // Inside this branch the key is already known to be non-null, so the dash
                        // fallback here is never taken.
                        description = quest.DescriptionLocaKey == null
                            ? "-"
                            : SettingsService.GetLocalizedText(quest.DescriptionLocaKey,
                                LocalizationManager.Category.Phrases);
                        description = description.Replace("YYY", quest.WinCondition.ToString());
                        description = description.Replace("XXX", buildingName);
                    }
                    else
                    {
                        description = "-";
                    }

                    // Only slot 0 is written here; the merchandise case fills slot 1.
                    StadiumAndInfrastructureQuestTexts.GradedQuestTexts[0].text = description;

                    if (!quest.IsQuestCompleted())
                    {
                        StadiumAndInfrastructureQuestTexts.GradedQuestValues[0].text = quest.ExperienceReward.ToString() +
                                                                                       " " +
                                                                                       SettingsService.GetLocalizedText(
                                                                                           nameof(
                                                                                               LocalizationManager.Tokens
                                                                                                   .ExperiencePoints),
                                                                                           LocalizationManager.Category
                                                                                               .Tokens);
                    }
                    else
                    {
                        StadiumAndInfrastructureQuestTexts.GradedQuestValues[0].text = SettingsService
                                                                                           .GetLocalizedText(
                                                                                               nameof(LocalizationManager
                                                                                                   .Words.Completed),
                                                                                               LocalizationManager
                                                                                                   .Category.Words) +
                                                                                       "!";
                    }

                    break;

                // Merchandise inserts the win condition's text into XXX and has no YYY or target
                // lookup.
                case StadiumAndInfrastructureQuestIDs.Merchandise:

                    description = quest.DescriptionLocaKey == null
                        ? "-"
                        : SettingsService.GetLocalizedText(quest.DescriptionLocaKey,
                            LocalizationManager.Category.Phrases);

                    // For a target of 5000 the sentence's XXX becomes "5000"; a dash description
                    // stays a dash.
                    description = description.Replace("XXX", quest.WinCondition.ToString());
                    StadiumAndInfrastructureQuestTexts.GradedQuestTexts[1].text = description;

                    if (!quest.IsQuestCompleted())
                    {
                        StadiumAndInfrastructureQuestTexts.GradedQuestValues[1].text = quest.ExperienceReward.ToString() +
                                                                                       " " +
                                                                                       SettingsService.GetLocalizedText(
                                                                                           nameof(
                                                                                               LocalizationManager.Tokens
                                                                                                   .ExperiencePoints),
                                                                                           LocalizationManager.Category
                                                                                               .Tokens);
                    }
                    else
                    {
                        StadiumAndInfrastructureQuestTexts.GradedQuestValues[1].text = SettingsService
                                                                                           .GetLocalizedText(
                                                                                               nameof(LocalizationManager
                                                                                                   .Words.Completed),
                                                                                               LocalizationManager
                                                                                                   .Category.Words) +
                                                                                       "!";
                    }

                    break;
            }
        }

        // Squad & Youth ET Quests
        List<Quest> squadAndYouthQuests = _coreData.Quests[_user.userID][Career.Quest.QuestContentTypes.SquadAndYouth];

        // Squad fills the main line, youth slot 0 and the position-based team quest slot 1.
        foreach (SquadAndYouthQuest quest in squadAndYouthQuests)
        {
            string description;
            switch (quest.ID)
            {
                case SquadAndYouthQuestIDs.Squad:

                    // The description is built first so the percentage replacement happens before
                    // the objective prefix is added.
                    description = quest.DescriptionLocaKey is null
                        ? "-"
                        : SettingsService.GetLocalizedText(quest.DescriptionLocaKey,
                            LocalizationManager.Category.Phrases);
                    // The win condition is a fraction turned into a percentage, for example 0.5
                    // becomes "50%".
                    description = description.Replace("XXX", (quest.WinCondition * 100) + "%");

                    // A missing key clears the main line to an empty string here, unlike the dash
                    // used by the other panels.
                    SquadAndYouthQuestTexts.MainQuestText.text = quest.DescriptionLocaKey is null
                        ? ""
                        : SettingsService.GetLocalizedText(nameof(LocalizationManager.Words.SeasonalObjective),
                              LocalizationManager.Category.Words) + ": " + description;

                    if (!quest.IsQuestCompleted())
                    {
                        SquadAndYouthQuestTexts.MainQuestValue.text = quest.ExperienceReward.ToString() + " " +
                                                                      SettingsService.GetLocalizedText(
                                                                          nameof(LocalizationManager.Tokens
                                                                              .ExperiencePoints),
                                                                          LocalizationManager.Category.Tokens);
                    }
                    else
                    {
                        SquadAndYouthQuestTexts.MainQuestValue.text = SettingsService.GetLocalizedText(
                                                                          nameof(LocalizationManager.Words.Completed),
                                                                          LocalizationManager.Category.Words) + "!";
                    }

                    break;

                // The youth phrase is shown as localized, with no placeholder replacement.
                case SquadAndYouthQuestIDs.Youth:
                    description = quest.DescriptionLocaKey is null
                        ? "-"
                        : SettingsService.GetLocalizedText(quest.DescriptionLocaKey,
                            LocalizationManager.Category.Phrases);

                    SquadAndYouthQuestTexts.GradedQuestTexts[0].text = description;

                    if (!quest.IsQuestCompleted())
                    {
                        SquadAndYouthQuestTexts.GradedQuestValues[0].text = quest.ExperienceReward.ToString() + " " +
                                                                            SettingsService.GetLocalizedText(
                                                                                nameof(LocalizationManager.Tokens
                                                                                    .ExperiencePoints),
                                                                                LocalizationManager.Category.Tokens);
                    }
                    else
                    {
                        SquadAndYouthQuestTexts.GradedQuestValues[0].text = SettingsService.GetLocalizedText(
                                                                                nameof(LocalizationManager.Words
                                                                                    .Completed),
                                                                                LocalizationManager.Category.Words) +
                                                                            "!";
                    }

                    break;

                // The team quest names a field position and a count in one sentence.
                case SquadAndYouthQuestIDs.Team:

                    if (quest.DescriptionLocaKey != null && !quest.DescriptionLocaKey.Equals("-"))
                    {
                        // The target is converted to an integer and cast to the Positions enum,
                        // whose localization key gives the position word.
                        Positions position = (Positions)Convert.ToInt32(quest.Target);
                        description = SettingsService.GetLocalizedText(quest.DescriptionLocaKey,
                            LocalizationManager.Category.Phrases);
                        // YYY gets the win condition first, then XXX gets the localized position
                        // word, so the inserted word is never scanned for YYY.
                        description = description.Replace("YYY", quest.WinCondition.ToString());
                        description = description.Replace("XXX", SettingsService.GetLocalizedText(
                            position.GetLocalizationKey(), LocalizationManager.Category.Words));
                    }
                    else
                    {
                        description = "-";
                    }

                    SquadAndYouthQuestTexts.GradedQuestTexts[1].text = description;

                    if (!quest.IsQuestCompleted())
                    {
                        SquadAndYouthQuestTexts.GradedQuestValues[1].text = quest.ExperienceReward.ToString() + " " +
                                                                            SettingsService.GetLocalizedText(
                                                                                nameof(LocalizationManager.Tokens
                                                                                    .ExperiencePoints),
                                                                                LocalizationManager.Category.Tokens);
                    }
                    else
                    {
                        SquadAndYouthQuestTexts.GradedQuestValues[1].text = SettingsService.GetLocalizedText(
                                                                                nameof(LocalizationManager.Words
                                                                                    .Completed),
                                                                                LocalizationManager.Category.Words) +
                                                                            "!";
                    }

                    break;
            }
        }
    }

    /// <summary>
    /// This method is a helper to retrieve the current <see cref="ContenderStats"/> for calculation of points and goals for league quests PERSONAL-QUEST-03-1 and PERSONAL-QUEST-03-2
    /// </summary>
    private ContenderStats GetCurrentContenderStats()
    {
        Club club = GameManager.Instance.GetClubOfCurrentUser();
        // At the end of the calendar the league's last statistics entry is not used; the entry
        // before it is read instead, which needs at least two entries in the league's statistics
        // list.
        ContestStatistics contestStatistics;

        // This can be the case if we are at the end of the calendar
        if (GameManager.Instance.Calendar.GetCurrentDate().Event == EventDefinitions.Season.EndOfCalendar)
        {
            // we need get statistics of day before
            contestStatistics = club.CurrentLeague.Statistics[club.CurrentLeague.Statistics.Count - 2];
        }
        else
        {
            // On any other day the league's latest statistics supply the standing.
            contestStatistics = club.CurrentLeague.LatestStatistics;
        }

        // Both failures throw a plain Exception naming the club; since Init calls this before
        // SetupQuestDescriptions, no labels are written when it throws.
        if (contestStatistics is null)
        {
            throw new Exception("Error: Cant find contest statistics for user club: " + club.Name + "!");
        }

        // GetStandings looks up the user's club in the chosen statistics and returns its row, or
        // null when the club is missing.
        ContenderStats contender = contestStatistics.GetStandings(club);

        if (contender is null)
        {
            throw new Exception("Error: Can't find contender statistics for user club: " + club.Name + "!");
        }

        // The caller keeps this row in _contenderStats; only its Points and GoalsFor are read, for
        // the two league bars.
        return contender;
    }
}
