/*
 * Builds and refreshes a talent-tree screen for the current coach. InitializeGUI must run first:
 * it takes the talent manager, indexes every serialized slot by tree, tier and position, wires
 * hover and click handlers, then paints the trees and sets the tree titles. Clicks go through
 * SetTalentPoint, which spends a point only while the coach level exceeds the points already spent
 * across all trees. Every change ends in UpdateTalentTrees, which repaints every slot, the
 * per-tree spent totals and the free points. One tooltip object is shared by all slots and is
 * moved and refilled on each hover.
 */
using Career;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class ManagerTalentView : MonoBehaviour
{ 
    /// <summary>
    /// Each holder names a tree and its tiers, and the order of GameObjects inside a tier decides
    /// which talent index each slot is bound to.
    /// </summary>
    [SerializeField] List<TalentTreeHolder> TalentTreeSlots;
    [SerializeField] TextMeshProUGUI SpentPointsNegotiator;
    [SerializeField] TextMeshProUGUI SpentPointsTrainer;
    [SerializeField] TextMeshProUGUI SpentPointsCharismatic;
    [SerializeField] TextMeshProUGUI SpentPointsNetworker;
    [SerializeField] TextMeshProUGUI AvailablePoints;
    [SerializeField] TextMeshProUGUI NegotiationAndCharismaTreeTitle;
    [SerializeField] TextMeshProUGUI TrainingAndSystemTreeTitle;
    [SerializeField] TextMeshProUGUI MotivationAndAuthorityTreeTitle;
    [SerializeField] TextMeshProUGUI NetworkAndYouthTreeTitle;

    [Header("Tool Tip Management")]
    [SerializeField] GameObject ToolTipObj;
    [SerializeField] HeaderLayoutUpdate HeaderUpdateHelper;
    [SerializeField] TextMeshProUGUI ToolTipTitle;
    [SerializeField] TextMeshProUGUI ToolTipText;
    [SerializeField] TextMeshProUGUI ToolTipFirstTierTitle;
    [SerializeField] TextMeshProUGUI ToolTipFirstTier;
    [SerializeField] TextMeshProUGUI ToolTipSecondTierTitle;
    [SerializeField] TextMeshProUGUI ToolTipSecondTier;
    [SerializeField] TextMeshProUGUI ToolTipThirdTierTitle;
    [SerializeField] TextMeshProUGUI ToolTipThirdTier;

    /// <summary>
    /// Shown inside the tooltip while the hovered talent is still locked, hidden once it is
    /// unlocked.
    /// </summary>
    [SerializeField] GameObject Alert;

    /// <summary>
    /// Set in InitializeGUI and read by every other method, so none of them may run before that
    /// call.
    /// </summary>
    private TalentTreeManager mgr;
    
    //TalentLib
    private Dictionary<ManagerTalentEnums.Tree, Dictionary<ManagerTalentEnums.Tier, List<TalentSlot>>>
        TalentSlotLib = new Dictionary<ManagerTalentEnums.Tree, Dictionary<ManagerTalentEnums.Tier, List<TalentSlot>>>();
    //TalentPoint Displays
    private Dictionary<ManagerTalentEnums.Tree, TextMeshProUGUI>
        SpentPointDisplays = new Dictionary<ManagerTalentEnums.Tree, TextMeshProUGUI>() ;

    /// <summary>
    /// Order matters: SetupTalentSlotLib fills the lookup tables that UpdateTalentTrees walks. A
    /// second call would hit Dictionary.Add with keys that already exist and throw an
    /// ArgumentException, so this runs once per component.
    /// </summary>
    public void InitializeGUI()
    {
        mgr = GameManager.Instance.ManagerTalentMgr;
        SetupTalentSlotLib();
        UpdateTalentTrees();
        SetTreeTitles();
    }

    /// <summary>
    /// Callable from the component's context menu in the Unity editor and from the dev reset key in
    /// Update. It only clears the maxed flag on each slot's own animator and changes no talent
    /// level. The refresh afterwards sets the maxed flag again on the button animator of any talent
    /// still at its maximum.
    /// </summary>
    [ContextMenu("Reset all Talents")]
    void ResetAllTalents()
    {
        foreach (KeyValuePair<ManagerTalentEnums.Tree, Dictionary<ManagerTalentEnums.Tier, List<TalentSlot>>> talentTree in TalentSlotLib)
        {
            foreach(KeyValuePair<ManagerTalentEnums.Tier, List<TalentSlot>> talentTier in talentTree.Value)
            {
                for (int i = 0; i < talentTier.Value.Count; i++)
                {
                   talentTier.Value[i].transform.transform.GetComponent<Animator>().SetBool("TalentMaxed", false);
                }
            }
        }

        UpdateTalentTrees();
    }

    void SetTreeTitles()
    {
        // Each tree's title is the localized name of its first talent in tier Five.
        TalentConfig t = GameDesignData.ManagerTalents.GetTalentConfig(ManagerTalentEnums.Tree.Negotiator, ManagerTalentEnums.Tier.Five, 0);
        NegotiationAndCharismaTreeTitle.text = SettingsService.Localization.GetLocalizedValue(t.GetTalentNameLocaKey(), LocalizationManager.Category.Phrases);

        t = GameDesignData.ManagerTalents.GetTalentConfig(ManagerTalentEnums.Tree.Trainer, ManagerTalentEnums.Tier.Five, 0);
        TrainingAndSystemTreeTitle.text = SettingsService.Localization.GetLocalizedValue(t.GetTalentNameLocaKey(), LocalizationManager.Category.Phrases);

        t = GameDesignData.ManagerTalents.GetTalentConfig(ManagerTalentEnums.Tree.Charismatic, ManagerTalentEnums.Tier.Five, 0);
        MotivationAndAuthorityTreeTitle.text = SettingsService.Localization.GetLocalizedValue(t.GetTalentNameLocaKey(), LocalizationManager.Category.Phrases);

        t = GameDesignData.ManagerTalents.GetTalentConfig(ManagerTalentEnums.Tree.Networker, ManagerTalentEnums.Tier.Five, 0);
        NetworkAndYouthTreeTitle.text = SettingsService.Localization.GetLocalizedValue(t.GetTalentNameLocaKey(), LocalizationManager.Category.Phrases);
        
    }

    /// <summary>
    /// Free points are the coach level minus the points spent over every tree; for example, level
    /// 12 with 5, 4, 0 and 1 spent gives 2. The result can be negative when more points are spent
    /// than the level, such as after the dev key lowers the level.
    /// </summary>
    int GetAwardablePoints()
    {
        int spent = 0;
        // The cast from index to Tree relies on the enum values running from zero without gaps.
        for(int i = 0, arrLength = System.Enum.GetValues(typeof(ManagerTalentEnums.Tree)).Length; i < arrLength; i++)
        {
            spent += mgr.GetSpentPointsForTalentTree((ManagerTalentEnums.Tree)i);
        }
        return GameManager.Instance.GetCoachOfCurrentUser().Level - spent;
    }
    string GetTreeTitle(string firstLocaKey, string secondLocaKey)
    {
        Debug.LogWarning("Getting Tree Title. firstKey: " + firstLocaKey + " | secondKey: " + secondLocaKey);
        return "" + SettingsService.Localization.GetLocalizedValue(firstLocaKey, LocalizationManager.Category.Words) + " & "
            + SettingsService.Localization.GetLocalizedValue(secondLocaKey, LocalizationManager.Category.Words);
    }

    void SetupTalentSlotLib()
    {
        mgr.CheckForExtendedMasteryLeveling();
        int CountTrees = System.Enum.GetValues(typeof(ManagerTalentEnums.Tree)).Length;
        int CountTier = System.Enum.GetValues(typeof(ManagerTalentEnums.Tier)).Length;

        // Every tree and tier pair gets an empty list first, so the nested lookups in
        // UpdateTalentTrees and SetTalentPoint find a key even for pairs that no holder covers.
        for (int t = 0; t < CountTrees; t++)
        {
            SpentPointDisplays.Add((ManagerTalentEnums.Tree)t, null);
            TalentSlotLib.Add((ManagerTalentEnums.Tree)t, new Dictionary<ManagerTalentEnums.Tier, List<TalentSlot>>());
            for(int i = 0; i < CountTier; i++)
            {
                TalentSlotLib[(ManagerTalentEnums.Tree)t].Add((ManagerTalentEnums.Tier)i, new List<TalentSlot>());
            }
        }

        // Slots are appended in holder order, so the position k passed as talent index equals the
        // slot's position in its list. SetTalentPoint relies on this when it indexes TalentSlotLib
        // by talent index, and it holds only if each tree and tier pair appears in a single
        // holder.
        for (int t = 0; t < TalentTreeSlots.Count; t++)
        {
            for (int i = 0; i < TalentTreeSlots[t].TalentTiers.Count; i++)
            {
                List<GameObject> slots = TalentTreeSlots[t].TalentTiers[i].TalentSlots;
                for (int k = 0; k < slots.Count; k++)
                {
                    SetupTalentSlot(slots[k], TalentTreeSlots[t].Tree, TalentTreeSlots[t].TalentTiers[i].Tier, k);
                }

            }
        }


        // Display entries start as null. UpdateTalentTrees writes to the entry of every tree in
        // the enum, so each tree must be given a label here.
        SpentPointDisplays[ManagerTalentEnums.Tree.Negotiator] = SpentPointsNegotiator;
        SpentPointDisplays[ManagerTalentEnums.Tree.Trainer] = SpentPointsTrainer;
        SpentPointDisplays[ManagerTalentEnums.Tree.Charismatic] = SpentPointsCharismatic;
        SpentPointDisplays[ManagerTalentEnums.Tree.Networker] = SpentPointsNetworker;
    }

    /// <summary>
    /// The text list is read by position: 0 is the title, 1 the description, 2 and 3 the first
    /// level's heading and text, and 4 to 7 the second and third levels. The level equal to the
    /// talent's current level is wrapped in a green color tag; for example, level 2 colors entries
    /// 4 and 5. Lists with four or fewer entries clear and hide the second and third level rows.
    /// The shared tooltip ends active only when toolTipState is true, so hover exit relies on the
    /// default false.
    /// </summary>
    void ToggleToolTipDisplay(ManagerTalentEnums.Tree tree, bool unlocked, int level, Transform anchor, List<string> tooltipText, bool toolTipState = false)
    {
        //Calc Position and setting pivot
        float xWidth = ToolTipObj.GetComponent<RectTransform>().GetWorldRect().width;

        HeaderUpdateHelper.IsHeaderAdjusted = false;
        //Setup Alter if not unlocked
        if (unlocked)
        {
            Alert.SetActive(false);
        }
        else
        {
            Alert.SetActive(true);
        }

        //Setup Position Based on Tree
        if (tree == ManagerTalentEnums.Tree.Networker)
        {
            ToolTipObj.transform.position = new Vector3(anchor.position.x - (xWidth / 2f), anchor.position.y, anchor.position.z);
        }
        else
        {
            ToolTipObj.transform.position = new Vector3(anchor.position.x + (xWidth / 2f), anchor.position.y, anchor.position.z);
        }

        //Update Text
        ToolTipTitle.text = tooltipText[0];
        ToolTipText.text = tooltipText[1];
        ToolTipFirstTierTitle.text = level == 1 ? "<color=#27AE60>" + tooltipText[2] + "</color>" : tooltipText[2]; //If this level is already unlocked show the text as unlocked color
        ToolTipFirstTier.text = level == 1 ? "<color=#27AE60>" + tooltipText[3] + "</color>" : tooltipText[3];
        if (tooltipText.Count > 4) //Some Talents have only 2 Tiers - Enable Safety Checks for this
        {

            ToolTipSecondTierTitle.text = level == 2 ? "<color=#27AE60>" + tooltipText[4] + "</color>" : tooltipText[4];
            ToolTipSecondTier.text = level == 2 ? "<color=#27AE60>" + tooltipText[5] + "</color>" : tooltipText[5];
            ToolTipThirdTierTitle.text = level == 3 ? "<color=#27AE60>" + tooltipText[6] + "</color>" : tooltipText[6];
            ToolTipThirdTier.text = level == 3 ? "<color=#27AE60>" + tooltipText[7] + "</color>" : tooltipText[7];
            ToolTipSecondTier.transform.parent.gameObject.SetActive(true);
            ToolTipThirdTier.transform.parent.gameObject.SetActive(true);

        }
        else
        {
            ToolTipSecondTierTitle.text = "";
            ToolTipSecondTier.text = "";
            ToolTipThirdTierTitle.text = "";
            ToolTipThirdTier.text = "";
            ToolTipSecondTier.transform.parent.gameObject.SetActive(false);
            ToolTipThirdTier.transform.parent.gameObject.SetActive(false);
        }

        //Setup display State
        ToolTipObj.SetActive(toolTipState);
    }

    /// <summary>
    /// Binds one slot to one talent. Each lambda captures this call's tree, tier, talentIndex,
    /// Talent and slot, so every handler keeps acting on its own slot. The tooltip strings are
    /// fetched once here and reused on every hover.
    /// </summary>
    void SetupTalentSlot(GameObject slot, ManagerTalentEnums.Tree tree, ManagerTalentEnums.Tier tier, int talentIndex)
    {
        TalentSlot reusableSlot = slot.GetComponent<TalentSlot>();

        TalentSlotLib[tree][tier].Add(reusableSlot);

        // Black is only a starting color: UpdateTalentTrees, which InitializeGUI runs right after
        // setup, sets the icon's final color.
        reusableSlot.SlotIcon.color = Color.black;

        Talent t = mgr.GetManagerTalent(tree, tier, talentIndex);

        reusableSlot.ToolTipText = mgr.GetTooltipString(t);

        reusableSlot.HoverDetector.EnterAction = () =>
        {
            ToggleToolTipDisplay(tree, t.Unlocked, t.CurrentLevel, reusableSlot.ToolTipAnchor, reusableSlot.ToolTipText, true);
            reusableSlot.Outline.gameObject.SetActive(true);
        };

        reusableSlot.HoverDetector.ExitAction = () =>
        {
            ToggleToolTipDisplay(tree, t.Unlocked, t.CurrentLevel, reusableSlot.ToolTipAnchor, reusableSlot.ToolTipText);
            reusableSlot.Outline.gameObject.SetActive(false);
        };

        // After a click, the tooltip is redrawn and kept open with the values read from the Talent
        // after the point was handled.
        reusableSlot.SlotBtn.onClick.AddListener(() =>
        {
            SetTalentPoint(tree, tier, talentIndex);
            ToggleToolTipDisplay(tree, t.Unlocked, t.CurrentLevel, reusableSlot.ToolTipAnchor, reusableSlot.ToolTipText, true);
        });
    }


    /// <summary>
    /// The refresh at the end runs even when no point is spent, so the labels stay current either
    /// way.
    /// </summary>
    void SetTalentPoint(ManagerTalentEnums.Tree tree, ManagerTalentEnums.Tier tier, int talentIndex)
    {
        int awardablePoints = GetAwardablePoints();

        // For example, level 10 with 10 points already spent gives 0, so the click does nothing
        // except refresh.
        if (awardablePoints > 0)
        {
            Talent t = mgr.GetManagerTalent(tree, tier, talentIndex);

            // A talent already at MaxLevel ignores further clicks.
            if (t.CurrentLevel < t.MaxLevel)
            {
                t.CurrentLevel++;
                TalentSlotLib[tree][tier][talentIndex].transform.transform.GetComponent<Animator>().SetTrigger("TalentClick");

                // Tier Five is left out of the manager's tier check, while every lower tier is
                // passed to it after each spent point.
                if (tier != ManagerTalentEnums.Tier.Five)
                {
                    mgr.CheckForTierUpdateComplex(tree, tier);
                }

                // Reaching the maximum, for example 3 of 3, sets the maxed flag on the slot
                // animator in the same click.
                if (t.CurrentLevel == t.MaxLevel)
                {
                    TalentSlotLib[tree][tier][talentIndex].transform.transform.GetComponent<Animator>().SetBool("TalentMaxed", true);
                }
            }
        }

        UpdateTalentTrees();
    }

    void UpdateTalentTrees()
    {
        // The manager's extended mastery check runs before any talent is read, as it also does in
        // SetupTalentSlotLib.
        mgr.CheckForExtendedMasteryLeveling();
        foreach (KeyValuePair<ManagerTalentEnums.Tree, Dictionary<ManagerTalentEnums.Tier, List<TalentSlot>>> talentTree in TalentSlotLib)
        {
            foreach (KeyValuePair<ManagerTalentEnums.Tier, List<TalentSlot>> talentTier in talentTree.Value)
            {
                for (int i = 0; i < talentTier.Value.Count; i++)
                {
                    // Index i is the slot's list position, which equals its talent index as built
                    // in SetupTalentSlotLib.
                    Talent t = mgr.GetManagerTalent(talentTree.Key, talentTier.Key, i);
                    TalentsConfig cfg = GameDesignData.ManagerTalents;
                    // Progress is shown as current level over maximum, for example "2 / 3".
                    talentTier.Value[i].PointText.text = t.CurrentLevel.ToString() + " / " + t.MaxLevel.ToString();

                    if (t.Unlocked)
                    {
                        talentTier.Value[i].PointObj.SetActive(true);
                        
                        // The button's interactable flag records whether the slot was locked on
                        // the last repaint. Because of this, the unlock animation fires only on
                        // the repaint where a talent turns unlocked, not on every refresh.
                        if (!talentTier.Value[i].SlotBtn.interactable)
                        {
                            talentTier.Value[i].SlotBtn.GetComponent<Animator>().SetTrigger("TalentTierUnlock");
                        }
                        talentTier.Value[i].SlotBtn.interactable = true;
                        talentTier.Value[i].SlotIcon.sprite = cfg.GetTreeIcon(talentTree.Key);
                        talentTier.Value[i].SlotIcon.color = cfg.GetTreeColor(talentTree.Key);
                        talentTier.Value[i].PointBoxOutline.color = cfg.GetTreeColor(talentTree.Key);
                        // A maxed talent gets the tree color as its inner background and a white
                        // icon.
                        if (t.CurrentLevel == t.MaxLevel)
                        {
                            talentTier.Value[i].InnerBackground.color = cfg.GetTreeColor(talentTree.Key);
                            talentTier.Value[i].SlotIcon.color = Color.white;
                            talentTier.Value[i].SlotBtn.GetComponent<Animator>().SetBool("TalentMaxed", true);
                        }
                    }
                    else
                    {
                        // A locked slot keeps the tree icon but shows it in grey, loses its button
                        // and hides the point counter.
                        talentTier.Value[i].SlotIcon.sprite = cfg.GetTreeIcon(talentTree.Key);
                        talentTier.Value[i].SlotBtn.interactable = false;
                        talentTier.Value[i].InnerOutline.color = new Color32(199, 199, 199, 255);
                        talentTier.Value[i].SlotIcon.color = new Color32(199, 199, 199, 255);
                        talentTier.Value[i].PointObj.SetActive(false);
                    }
                }
            }

            // Spent totals come from the manager for each tree, not from adding up slot levels
            // here.
            SpentPointDisplays[talentTree.Key].text = mgr.GetSpentPointsForTalentTree(talentTree.Key).ToString();
        }

        //Setup Awardable Points display
        AvailablePoints.text = GetAwardablePoints().ToString();
    }

    private void Start()
    {
    }

    /// <summary>
    /// Dev keys change the coach level or reset talents. Each repaint recomputes free points from
    /// the new level.
    /// </summary>
    private void Update()
    {
        if (DevKeyBoardChecks.RaiseManagerLevel())
        {
            UpdateTalentTrees();
        }
        if (DevKeyBoardChecks.LowerManagerLevel())
        {
            UpdateTalentTrees();
        }
        if (DevKeyBoardChecks.ResetManagerTalents())
        {
            ResetAllTalents();
        }
    }

}
