/*
 * Builds and refreshes the in-match substitution view and records the substitutions made in it.
 * The view has a table of kicker rows, split between a list panel and a bench anchor, and one
 * draggable glyph per kicker on the field or bench panel. The expected call order is Awake, which
 * creates the dictionaries and finds the live-feed GUI, then InitKickers, which creates one row
 * and one glyph per kicker. InitLineUp follows; it creates the placeholders and parents each glyph
 * into a field, keeper or bench slot, and UpdateGUI or UpdateGUIforLiveFeed runs after each
 * change. Rows and glyphs are tied together by four per-kicker maps (row object, row component,
 * glyph and currently held position), and the updates index all of them, so a kicker must be
 * registered before an update reaches it. NoteSubstitution keeps three things in step: the
 * manager's pending-substitution map, the live feed's temporary substitution list and the
 * remaining phase and substitution counters.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using System;
using UnityEngine.UI;

/// <summary>
/// This class instanciates all game objects and initializes all classes for the representation of the line up
/// </summary>
public class SubstitutionPopupGUI : LineUpGUI
{
    /// <summary>
    /// Row GameObject for each kicker, filled by CreateKickerDetails; ReSort reorders these rows
    /// and uses this map's Count to bound its sorting loop.
    /// </summary>
    Dictionary<Kicker, GameObject> kickerDetailsObjects = new Dictionary<Kicker, GameObject>();
    /// <summary>
    /// The same rows as their TacticBoardKickerTableRowGUI components, so the update methods can
    /// recolour them without calling GetComponent each time.
    /// </summary>
    Dictionary<Kicker, TacticBoardKickerTableRowGUI> kickerToRow = new Dictionary<Kicker, TacticBoardKickerTableRowGUI>();
    /// <summary>
    /// Holds the counter values, their text labels and the pending-substitution map that
    /// InitSubstitutionCounter and NoteSubstitution read and write. It is set through
    /// LoadLineUpManager, and it must be set before either of those methods runs.
    /// </summary>
    private SubstitutionLineUpManager loadLineUpManager;
    /// <summary>
    /// Parent for the rows of kickers that hold no position, that is bench kickers and kickers
    /// whose current position is None.
    /// </summary>
    public Transform BenchAnchor;
    /// <summary>
    /// The position each kicker currently occupies, as last stored by SetIsOnPosition; bench and
    /// unplaced kickers hold None. It is created in Awake, the update methods colour rows by it,
    /// and ReSort orders rows by it.
    /// </summary>
    Dictionary<Kicker, Kicker.NewPositions> KickerIsOnDict;

    Kicker curCap;
    MatchLiveFeedGUI mlfg;

    /// <summary>
    /// Kicker order passed to InitKickers; each row's spec-sheet button receives the kicker's index
    /// in this list.
    /// </summary>
    public List<Kicker> KickerList;

    public Button Save;
    public Button Undo;

    public SubstitutionLineUpManager LoadLineUpManager
    {
        get
        {
            return loadLineUpManager;
        }

        set
        {
            loadLineUpManager = value;
        }
    }

    /// <summary>
    /// This method creates the detail row and the field glyph of a kicker
    /// </summary>
    void CreateKickerDetails(MatchKickerCache kicker, int index)
    {
        // Called once per kicker by InitKickers. It fills a row from the kicker's match data and
        // registers the row in every per-kicker map. It also creates the kicker's glyph and wires
        // hover handling between the row and the glyph.
        curCap = mlfg.TacticModeGUI.KickerTab.GetCurrentCaptain();

        // A kicker with a current match position gets its row in the list panel; a kicker at None
        // goes under BenchAnchor.
        Transform parentToUse = null;
        if (kicker.CurrentPosition != Kicker.NewPositions.None)
        {
            parentToUse = kickerListPanel.transform;
        }
        else
        {
            parentToUse = BenchAnchor;
        }

        GameObject KickerDetailsRow = Instantiate(KickerDetailsPrefab, parentToUse);
        TacticBoardKickerTableRowGUI KickerDetailsRowLib = KickerDetailsRow.GetComponent<TacticBoardKickerTableRowGUI>();
        KickerDetailsRow.name = kicker.Kicker.LastName;

        // The name is shown as the first initial, a dot and a space, then the last name.
        KickerDetailsRowLib.Name.text = kicker.Kicker.FirstName[0].ToString() + ". " + kicker.Kicker.LastName;
        KickerDetailsRowLib.MainPosition.text = SettingsService.GetLocalizedToken(kicker.Kicker.newPosition.GetLocalizationKey());
        KickerDetailsRowLib.Position.text = SettingsService.GetLocalizedToken(kicker.CurrentPosition.GetLocalizationKey());

        Tuple<Kicker.NewPositions, Kicker.NewPositions> sidePositions = kicker.Kicker.GetSidePositions();
        // If there is no first side position, the first slot shows "-" with its icon turned off
        // and the second slot is hidden, whatever the second side position holds.
        if (sidePositions.Item1 != Kicker.NewPositions.None)
        {
            KickerDetailsRowLib.SidePositionOne.text = SettingsService.GetLocalizedToken(sidePositions.Item1.GetLocalizationKey());
        }
        else
        {
            KickerDetailsRowLib.SidePositionOne.GetComponentInChildren<Image>().enabled = false;
            KickerDetailsRowLib.SidePositionTwo.gameObject.SetActive(false);
            KickerDetailsRowLib.SidePositionOne.text = "-";
        }

        if (sidePositions.Item2 != Kicker.NewPositions.None)
        {
            KickerDetailsRowLib.SidePositionTwo.text = SettingsService.GetLocalizedToken(sidePositions.Item2.GetLocalizationKey());
        }
        else
        {
            KickerDetailsRowLib.SidePositionTwo.gameObject.SetActive(false);
        }

        KickerDetailsRowLib.Strength.text = kicker.Kicker.GetDisplayValue(CoreSystem.StrengthTypes.DefaultStrength);
        KickerDetailsRowLib.Stamina.text = kicker.Kicker.Stamina.ToString();
        // A temporary match value replaces the stored value only when it is non-zero, and the
        // background colour follows the same choice. For example, TemporaryFreshness 0 with
        // Freshness 78 shows 78, while TemporaryFreshness 64 shows 64. Morale is chosen the same
        // way just below.
        KickerDetailsRowLib.Freshness.text = kicker.TemporaryFreshness != 0 ? kicker.TemporaryFreshness.ToString() : kicker.Kicker.Freshness.ToString();
        KickerDetailsRowLib.FreshnessBackground.color = kicker.TemporaryFreshness != 0 ? mlfg.TacticModeGUI.KickerTab.GetFreshnessColor(kicker.TemporaryFreshness) : mlfg.TacticModeGUI.KickerTab.GetFreshnessColor(kicker.Kicker.Freshness);
        KickerDetailsRowLib.Morale.text = kicker.TemporaryMorale != 0 ? kicker.TemporaryMorale.ToString() : kicker.Kicker.Motivation.ToString();
        KickerDetailsRowLib.MoraleBackground.color = kicker.TemporaryMorale != 0 ? mlfg.TacticModeGUI.KickerTab.GetMoraleColor(kicker.TemporaryMorale) : mlfg.TacticModeGUI.KickerTab.GetMoraleColor(kicker.Kicker.Motivation);
        // Shows the strength at the position the kicker currently holds, with a border coloured by
        // the preference multiplier for that position.
        KickerDetailsRowLib.ActualStrength.text = kicker.Kicker.GetDisplayValue(kicker.CurrentPosition);
        KickerDetailsRowLib.ActualStrengthBorder.color = GUIUtilities.GetColorPositionPreferenceMalusSpecific(KickerAttributesConfig.DeterminePositionPreferenceMultiplicator(kicker.Kicker, kicker.CurrentPosition));
        KickerDetailsRowLib.JerseyNumber.text = kicker.Kicker.SquadNumber.ToString();
        KickerDetailsRowLib.Age.text = kicker.Kicker.Age.ToString();
        KickerDetailsRowLib.Rating.text = MEUtils.RoundRatingToPointFiveValues(kicker.TemporaryRating).ToString();
        // The grade colour comes from the live feed's own glyph for this kicker, so the kicker
        // must be present in mlfg.KickerToKickerGlyph or the indexer throws.
        KickerDetailsRowLib.GradeBackground.color = mlfg.KickerToKickerInMatch[kicker.Kicker].GlyphScript.GetGradeColor();

        if (kicker.CurrentPosition != Kicker.NewPositions.None)
        {
            KickerDetailsRowLib.Border.color = GUIUtilities.GetColorPositionClusterSpecific(Kicker.GetCluster(kicker.CurrentPosition));
            KickerDetailsRowLib.JerseyNumberBackground.color = GUIUtilities.GetColorPositionClusterSpecific(Kicker.GetCluster(kicker.CurrentPosition));
            KickerDetailsRowLib.JerseyNumberTopLight.color = GUIUtilities.GetLightColorPositionClusterSpecific(Kicker.GetCluster(kicker.CurrentPosition));
        }
        else
        {
            KickerDetailsRowLib.Border.color = BenchTextColor;
            KickerDetailsRowLib.JerseyNumberBackground.color = Color.gray;
            KickerDetailsRowLib.JerseyNumberTopLight.color = BenchTextColor;
            // A bench kicker already substituted out gets a CanvasGroup, added only if missing.
            // The group stops raycasts and interaction and drops alpha to 0.8, so the row shows
            // dimmed and cannot be dragged or clicked.
            if (kicker.substitutedOut != 0)
            {
                if (KickerDetailsRow.GetComponent<CanvasGroup>() == null)
                {
                    KickerDetailsRow.gameObject.AddComponent<CanvasGroup>();
                }
                KickerDetailsRow.GetComponent<CanvasGroup>().blocksRaycasts = false;
                KickerDetailsRow.GetComponent<CanvasGroup>().interactable = false;
                KickerDetailsRow.GetComponent<CanvasGroup>().alpha = 0.8f;
            }
        }

        mlfg.TacticModeGUI.KickerTab.SetStatusBadge(kicker, KickerDetailsRowLib);

        // The row's drop zone and drag handler both report back to this instance.
        KickerDetailsRow.GetComponent<DropZoneKickerList>().lu = this;
        KickerDetailsRow.GetComponent<DraggableLineUp>().lu = this;

        // Dictionary.Add throws if the same kicker is created twice. InitKickers clears the maps
        // first, so a full rebuild is allowed but a duplicate within one list is not.
        kickerDetailsObjects.Add(kicker.Kicker, KickerDetailsRow);
        kickerToRow.Add(kicker.Kicker, KickerDetailsRowLib);
        // The glyph is first created under the list panel; InitLineUp later moves it into its
        // field, keeper or bench slot.
        var kickerObj = CreateKickerOnField(kicker.Kicker, kickerListPanel, KickerDetailsRow);
        DraggableLineUp draggableLineUp = KickerDetailsRow.GetComponent<DraggableLineUp>();
        draggableLineUp.kicker = kicker.Kicker;
        draggableLineUp.kickerOnField = kickerObj;
        // A kicker who was already substituted in earlier in the match shows the sub-in icon from
        // the start.
        if (kicker.substitutedIn != 0)
        {
            draggableLineUp.kickerOnField.GetComponent<LineUpKickerLib>().SubInIcon.SetActive(true);
        }
        KickerToKickerGlyph.Add(kicker.Kicker, draggableLineUp.kickerOnField);
        // Every kicker starts at None here; the real position is stored by SetIsOnPosition during
        // the next update.
        KickerIsOnDict.Add(kicker.Kicker, Kicker.NewPositions.None);

        var UIHover = KickerDetailsRow.GetComponent<UIHover>();
        UIHover.EnterAction -= () => { KickerToKickerGlyph[kicker.Kicker].gameObject.transform.localScale = (1.33f * Vector3.one); };
        var UIHover2 = KickerDetailsRow.GetComponent<UIHover>();
        UIHover2.ExitAction -= () => { KickerToKickerGlyph[kicker.Kicker].gameObject.transform.localScale = Vector3.one; };

        var UIHoverSur = KickerDetailsRow.GetComponent<UIHover>();
        // Hovering the row scales its glyph to 1.33 and leaving it restores scale 1. The handlers
        // look up the glyph in KickerToKickerGlyph when they fire, not when they are created.
        UIHoverSur.EnterAction += () => { KickerToKickerGlyph[kicker.Kicker].gameObject.transform.localScale = (1.33f * Vector3.one); };
        var UIHoverSur2 = KickerDetailsRow.GetComponent<UIHover>();
        UIHoverSur2.ExitAction += () => { KickerToKickerGlyph[kicker.Kicker].gameObject.transform.localScale = Vector3.one; };

        // The spec-sheet button receives the whole KickerList and this kicker's index, so the
        // sheet has the full list and the current entry.
        GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(KickerList, KickerList.IndexOf(kicker.Kicker), KickerDetailsRowLib.Button);
    }

    /// <summary>
    /// This method instantiates a kicker on the field
    /// </summary>
    /// <param name="kicker"></param>
    /// <returns></returns>
    public GameObject CreateKickerOnField(Kicker kicker, GameObject parent, GameObject kickerDetails, float posx = 0f, float posy = 0f)
    {
        // Creates a kicker glyph under parent and links it to its table row through LinkedObjects,
        // so the glyph can reach the row on hover. It sets the name, strength and main-position
        // labels, the user's jersey colour and at most one status icon.
        GameObject obj = Instantiate(KickerOnFieldPrefab, parent.transform);

        LinkedObjects kickerObjs = obj.GetComponent<LinkedObjects>();
        kickerObjs.LinkedObject = kickerDetails;

        var UIHover = obj.GetComponent<UIHover>();
        UIHover.EnterAction -= () => { kickerObjs.LinkedObject.GetComponent<KickerDetailsLib>().RecolorBG.color -= new Color(0.15f, 0.15f, 0.15f, 0); };
        var UIHover2 = obj.GetComponent<UIHover>();
        UIHover2.ExitAction -= () => { kickerObjs.LinkedObject.GetComponent<KickerDetailsLib>().RecolorBG.color += new Color(0.15f, 0.15f, 0.15f, 0); };

        var UIHoverSurrogate = obj.GetComponent<UIHover>();
        // Hovering the glyph darkens the linked row's background by 0.15 on each colour channel,
        // and leaving restores it. For example, grey 0.5 becomes 0.35 and then 0.5 again, and
        // alpha is not touched. The linked row must carry KickerDetailsLib.
        UIHoverSurrogate.EnterAction += () => { kickerObjs.LinkedObject.GetComponent<KickerDetailsLib>().RecolorBG.color -= new Color(0.15f, 0.15f, 0.15f, 0); };
        var UIHoverSurrogate2 = obj.GetComponent<UIHover>();
        UIHoverSurrogate2.ExitAction += () => { kickerObjs.LinkedObject.GetComponent<KickerDetailsLib>().RecolorBG.color += new Color(0.15f, 0.15f, 0.15f, 0); };
        kickerObjs.kicker = kicker;

        LineUpKickerLib lib = obj.GetComponent<LineUpKickerLib>();
        lib.NameText.text = kicker.LastName;
        // The label reads the last name followed by the general strength in parentheses;
        // CheckPositionPreference later rewrites it with the strength for the slot.
        lib.NameTextOnField.text = kicker.LastName + " ( " + kicker.ActualStrength.ToString() + " )";
        lib.Position.text = SettingsService.GetLocalizedToken(kicker.newPosition.GetLocalizationKey());

        JerseyUtilities jerseyUtils = SettingsService.Instance.JerseyUtils;
        lib.Jersey.color = jerseyUtils.GetCurrentUserJerseyColor(true);

        // The injury icon is set first, and any card found below overwrites the sprite. Cards are
        // checked in the order red, second yellow, then yellow, so only one icon shows and the
        // most severe card wins.
        if(kicker.Injured)
        {
            lib.StatusIconImage.overrideSprite = lib.InjuredSprite;
            lib.StatusIconObject.SetActive(true);
        }

        if (kicker.MatchKicker.RedCards > 0)
        {
            lib.StatusIconImage.overrideSprite = lib.RedCardSprite;
            lib.StatusIconObject.SetActive(true);
        }
        else if (kicker.MatchKicker.YellowRedCards > 0)
        {
            lib.StatusIconImage.overrideSprite = lib.SecondYellowCardSprite;
            lib.StatusIconObject.SetActive(true);
        }
        else if (kicker.MatchKicker.YellowCards > 0)
        {
            lib.StatusIconImage.overrideSprite = lib.YellowCardSprite;
            lib.StatusIconObject.SetActive(true);
        }

        return obj;
    }

    /// <summary>
    /// Recomputes the strength text and preference colour for a glyph that is about to sit in
    /// futureParent, which is expected to be a position panel from FieldLib or the bench panel. The
    /// kicker must already be registered in kickerDetailsObjects, or the indexer throws.
    /// </summary>
    public void CheckPositionPreference(GameObject kickerObj, GameObject futureParent)
    {
        Kicker kicker = kickerObj.GetComponent<LinkedObjects>().kicker;
        if(kicker != null)
        {
            LineUpKickerLib lib  = kickerObj.GetComponent<LineUpKickerLib>();

            bool isBench = (futureParent == benchPanel);
            bool hasNoFittingPosition = !FieldLib.PositionOfGameObject.ContainsKey(futureParent);

            // On the bench, or on a panel with no mapped position, the multiplier is 1 and the
            // general ActualStrength is shown. Otherwise the multiplier and strength for the
            // mapped position are used.
            float value = isBench || hasNoFittingPosition ? 1f : KickerAttributesConfig.DeterminePositionPreferenceMultiplicator(kicker, FieldLib.PositionOfGameObject[futureParent]);

            string strength = "";
            if (isBench || hasNoFittingPosition)
            {
                strength = kicker.GetDisplayValue(CoreSystem.StrengthTypes.ActualStrength);
            }
            else
            {
                strength = kicker.GetDisplayValue(FieldLib.PositionOfGameObject[futureParent]);
            }
            lib.NameTextOnField.text = kicker.LastName + " ( " + strength + " )";
            lib.SwitchLayout(isBench);
            kickerDetailsObjects[kicker].GetComponent<TacticBoardKickerTableRowGUI>().ActualStrength.text = strength;
            // A single colour derived from the multiplier is assigned both to the row's strength
            // border and to the glyph's label border.
            kickerDetailsObjects[kicker].GetComponent<TacticBoardKickerTableRowGUI>().ActualStrengthBorder.color = lib.NameTextOnFieldBorder.color = GUIUtilities.GetColorPositionPreferenceMalusSpecific(value);
        }
    }

    /// <summary>
    /// This Method updates all the LineUp GUI
    /// </summary>
    public void UpdateGUIforLiveFeed(LineUp MyTeam)
    {
        // For a field kicker the glyph sits in a placeholder, so its grandparent is the position
        // panel that the lookups need. SetIsOnPosition must run before the recolouring below,
        // because the colours read the position it has just stored in KickerIsOnDict.
        foreach (KeyValuePair<Kicker, Vector2> kvp in MyTeam.GetAllFieldKickers())
        {
            if (kvp.Key != null)
            {
                GameObject obj = KickerToKickerGlyph[kvp.Key];
                Kicker k = kvp.Key;
                Kicker goalkeeper = MyTeam.Goalkeeper.Key;
                CheckPositionPreference(obj, obj.transform.parent.parent.gameObject);
                SetIsOnPosition(obj, obj.transform.parent.parent.gameObject);

                // Moves a field kicker's row back under the list panel in case it was on the bench
                // before.
                kickerDetailsObjects[kvp.Key].transform.SetParent(kickerListPanel.transform);

                kickerToRow[kvp.Key].Border.color = GUIUtilities.GetColorPositionClusterSpecific(Kicker.GetCluster(KickerIsOnDict[kvp.Key]));
                kickerToRow[kvp.Key].JerseyNumberBackground.color = GUIUtilities.GetColorPositionClusterSpecific(Kicker.GetCluster(KickerIsOnDict[kvp.Key]));
                kickerToRow[kvp.Key].JerseyNumberTopLight.color = GUIUtilities.GetLightColorPositionClusterSpecific(Kicker.GetCluster(KickerIsOnDict[kvp.Key])); ;

                // Scales the glyph's local position by 0.5 horizontally and 1.6 vertically; for
                // example, (100, 50) becomes (50, 80).
                float x = obj.transform.localPosition.x * 0.5f;
                float y = obj.transform.localPosition.y * 1.6f;
                Vector2 newLoc = new Vector2(x, y);
                obj.transform.localPosition = newLoc;

            }
        }
        // A bench kicker's row moves under BenchAnchor with bench colours. For an injured or
        // substituted-out kicker, the CanvasGroup on the glyph's parent slot is made
        // non-interactive and dimmed to 0.8 alpha, so that slot must carry a CanvasGroup.
        foreach (KeyValuePair<Kicker, Vector2> kvp in MyTeam.Bench)
        {
            if (kvp.Key != null)
            {
                GameObject obj = KickerToKickerGlyph[kvp.Key];
                CheckPositionPreference(obj, obj.transform.parent.parent.gameObject);
                SetIsOnPosition(obj, obj.transform.parent.parent.gameObject);

                kickerDetailsObjects[kvp.Key].transform.SetParent(BenchAnchor);

                kickerToRow[kvp.Key].Border.color = BenchTextColor;
                kickerToRow[kvp.Key].JerseyNumberBackground.color = Color.gray;
                kickerToRow[kvp.Key].JerseyNumberTopLight.color = BenchTextColor;

                if (kvp.Key.Injured || kvp.Key.MatchKicker.substitutedOut != 0)
                {
                    KickerToKickerGlyph[kvp.Key].transform.parent.GetComponent<CanvasGroup>().blocksRaycasts = false;
                    KickerToKickerGlyph[kvp.Key].transform.parent.GetComponent<CanvasGroup>().interactable = false;
                    KickerToKickerGlyph[kvp.Key].transform.parent.GetComponent<CanvasGroup>().alpha = 0.8f;
                }
            }
        }

        // Glyphs that are inactive in the hierarchy, meaning InitLineUp placed none of them, are
        // checked against their direct parent. Unless that parent is a mapped panel or the bench
        // panel, the row shows "-" and the stored position becomes None.
        foreach (KeyValuePair<Kicker, GameObject> kvp in KickerToKickerGlyph)
        {
            if (!kvp.Value.activeInHierarchy)
            {
                GameObject obj = KickerToKickerGlyph[kvp.Key];
                CheckPositionPreference(obj, obj.transform.parent.parent.gameObject);
                SetIsOnPosition(obj, obj.transform.parent.gameObject);

                float x = obj.transform.localPosition.x * 0.5f;
                float y = obj.transform.localPosition.y * 1.6f;
                Vector2 newLoc = new Vector2(x, y);
                obj.transform.localPosition = newLoc;
            }
        }

        // Re-sorting comes last, so the row order reflects the positions stored by the loops
        // above.
        ReSort();
    }

    /// <summary>
    /// Runs the same three passes as UpdateGUIforLiveFeed, then ReSort, but leaves glyph positions
    /// unscaled.
    /// </summary>
    public void UpdateGUI(LineUp MyTeam)
    {
        foreach(KeyValuePair<Kicker, Vector2> kvp in MyTeam.GetAllFieldKickers())
        {
            if (kvp.Key != null)
            {
                GameObject obj = KickerToKickerGlyph[kvp.Key];
                Kicker k = kvp.Key;
                Kicker goalkeeper = MyTeam.Goalkeeper.Key;
                CheckPositionPreference(obj, obj.transform.parent.parent.gameObject);
                SetIsOnPosition(obj, obj.transform.parent.parent.gameObject);

                kickerDetailsObjects[kvp.Key].transform.SetParent(kickerListPanel.transform);

                kickerToRow[kvp.Key].Border.color = GUIUtilities.GetColorPositionClusterSpecific(Kicker.GetCluster(KickerIsOnDict[kvp.Key]));
                kickerToRow[kvp.Key].JerseyNumberBackground.color = GUIUtilities.GetColorPositionClusterSpecific(Kicker.GetCluster(KickerIsOnDict[kvp.Key]));
                kickerToRow[kvp.Key].JerseyNumberTopLight.color = GUIUtilities.GetLightColorPositionClusterSpecific(Kicker.GetCluster(KickerIsOnDict[kvp.Key])); ;
            }
        }
        foreach (KeyValuePair<Kicker, Vector2> kvp in MyTeam.Bench)
        {
            if (kvp.Key != null)
            {
                GameObject obj = KickerToKickerGlyph[kvp.Key];
                CheckPositionPreference(obj, obj.transform.parent.parent.gameObject);
                SetIsOnPosition(obj, obj.transform.parent.parent.gameObject);

                kickerDetailsObjects[kvp.Key].transform.SetParent(BenchAnchor);

                kickerToRow[kvp.Key].Border.color = BenchTextColor;
                kickerToRow[kvp.Key].JerseyNumberBackground.color = Color.gray;
                kickerToRow[kvp.Key].JerseyNumberTopLight.color = BenchTextColor;

                if (kvp.Key.Injured || kvp.Key.MatchKicker.substitutedOut != 0)
                {
                    KickerToKickerGlyph[kvp.Key].transform.parent.GetComponent<CanvasGroup>().blocksRaycasts = false;
                    KickerToKickerGlyph[kvp.Key].transform.parent.GetComponent<CanvasGroup>().interactable = false;
                    KickerToKickerGlyph[kvp.Key].transform.parent.GetComponent<CanvasGroup>().alpha = 0.8f;
                }
            }
        }

        foreach (KeyValuePair<Kicker, GameObject> kvp in KickerToKickerGlyph)
        {
            if (!kvp.Value.activeInHierarchy)
            {
                GameObject obj = KickerToKickerGlyph[kvp.Key];
                CheckPositionPreference(obj, obj.transform.parent.parent.gameObject);
                SetIsOnPosition(obj, obj.transform.parent.gameObject);
            }
        }

        ReSort();
    }

    /// <summary>
    /// With no lineup given, builds one from the current GUI state. It is stored as the current
    /// user's selected lineup only when a GameManager instance exists.
    /// </summary>
    public void SaveLineUp(LineUp toSave = null)
    {
        if (toSave == null)
        {
            toSave = BuildLineUp(false);
        }
        if (GameManager.Instance != null)
        {
            GameManager.Instance.GetCoachOfCurrentUser().PlayStyle.SetSelectedLineUp(toSave);
        }
    }

    /// <summary>
    /// Syncs the glyph's position label, the row's position text and KickerIsOnDict with the panel
    /// the glyph sits in. On a mapped panel all three take that position. On the bench panel the
    /// glyph shows the kicker's main position, the row shows "Bench" and the stored position is
    /// None. Anywhere else the row shows "-", None is stored and the glyph text is left alone.
    /// Unregistered kickers are ignored.
    /// </summary>
    public void SetIsOnPosition(GameObject kickerObj, GameObject FieldPanel)
    {
        Kicker kicker = kickerObj.GetComponent<LinkedObjects>().kicker;
        LineUpKickerLib lib = kickerObj.GetComponent<LineUpKickerLib>();
        if(kicker != null && kickerDetailsObjects.ContainsKey(kicker))
        {
            TextMeshProUGUI targetText = kickerDetailsObjects[kicker].GetComponent<TacticBoardKickerTableRowGUI>().Position; 
            if (FieldLib.PositionOfGameObject.ContainsKey(FieldPanel))
            {
                
                lib.Position.text = SettingsService.GetLocalizedToken(FieldLib.PositionOfGameObject[FieldPanel].GetLocalizationKey());
                targetText.text = SettingsService.GetLocalizedToken(FieldLib.PositionOfGameObject[FieldPanel].GetLocalizationKey());
                KickerIsOnDict[kicker] = FieldLib.PositionOfGameObject[FieldPanel];
            }
            else if (FieldPanel == benchPanel)
            {
                
                lib.Position.text = SettingsService.GetLocalizedToken(kicker.newPosition.GetLocalizationKey());
                targetText.text = SettingsService.GetLocalizedToken("Bench");
                KickerIsOnDict[kicker] = Kicker.NewPositions.None;
            }
            else
            {
                
                targetText.text = "-";
                KickerIsOnDict[kicker] = Kicker.NewPositions.None;
            }
        }
    }

    /// <summary>
    /// Instantiates a placeholder in a given transform (parent) representing a position
    /// </summary>
    public GameObject CreatePlaceHolder(GameObject parent, Vector3 position)
    {
        // The parent must be a key in FieldLib.PositionOfGameObject, including the keeper panel,
        // or the lookup below throws. The three drop and drag components all report to this
        // instance.
        GameObject obj = null;

        obj = Instantiate(PlaceholderPrefab, parent.transform);
        obj.GetComponent<DropZonePlaceHolder>().lu = this;
        obj.GetComponent<DropZoneLineUp>().lu = this;
        obj.GetComponent<DraggablePlaceHolder>().lu = this;

        Kicker.NewPositions newPosition = FieldLib.PositionOfGameObject[parent];
        Kicker.Positions cluster = Kicker.GetCluster(newPosition);

        obj.GetComponent<PlaceholderLib>().Position.gameObject.SetActive(true);
        // Uses the cluster colour with alpha forced to 1, so the position label is always fully
        // opaque.
        var color = GUIUtilities.GetColorPositionClusterSpecific(cluster);
        color.a = 1f;
        obj.GetComponent<PlaceholderLib>().Position.color = color;
        obj.GetComponent<PlaceholderLib>().Position.text = SettingsService.GetLocalizedText(newPosition.GetLocalizationKey(), LocalizationManager.Category.Tokens);

        // The given position is applied and then scaled by 0.5 horizontally and 1.78 vertically;
        // for example, (200, 100) becomes (100, 178).
        obj.transform.localPosition = position;
        float x = obj.transform.localPosition.x * 0.5f;
        float y = obj.transform.localPosition.y * 1.78f;
        Vector2 newLoc = new Vector2(x, y);
        obj.transform.localPosition = newLoc;

        AllPlaceHolders.Add(obj);
        // Each new placeholder becomes the last sibling, so in a panel with no other children the
        // i-th placeholder created is child i. InitLineUp depends on this when it calls
        // GetChild(i).
        obj.transform.SetAsLastSibling();
        return obj;
    }

    /// <summary>
    /// Must run after Awake, which creates KickerIsOnDict, and before InitLineUp, which looks up
    /// the glyphs created here. It empties all four per-kicker maps and then builds one row and one
    /// glyph for each kicker in list order.
    /// </summary>
    public void InitKickers(List<Kicker> kickersList)
    {
        this.KickerList = kickersList;
        kickerDetailsObjects.Clear();
        KickerToKickerGlyph.Clear();
        kickerToRow.Clear();
        KickerIsOnDict.Clear();
        for (int i = 0; i < kickersList.Count; i++)
            CreateKickerDetails(kickersList[i].MatchKicker, i);
    }

    public void InitLineUp(LineUp lineUp)
    {
        // The debug lists collect each field placeholder and its final scaled local position.
        DebugListForPositions = new List<GameObject>();
        DebugListForPlaceHolders = new List<Vector3>();

        foreach (KeyValuePair<Kicker.NewPositions, List<KeyValuePair<Kicker, Vector2>>> kvp in lineUp.PositionToList)
        {
            // i counts every entry at this position, empty ones included, so each kicker's glyph
            // lands in the placeholder created for its own entry.
            int i = 0;
            foreach (var item in kvp.Value)
            {
                    GameObject obj = CreatePlaceHolder(FieldLib.GameObjectOfPosition[kvp.Key], item.Value);
                    // An empty entry still gets a placeholder, which leaves a free slot that a
                    // kicker can be dropped onto.
                    if (item.Key != null)
                    {
                        KickerToKickerGlyph[item.Key].transform.SetParent(FieldLib.GameObjectOfPosition[kvp.Key].transform.GetChild(i), false);
                        KickerToKickerGlyph[item.Key].SetActive(true);
                    }
                    DebugListForPositions.Add(obj);
                    DebugListForPlaceHolders.Add(new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, 0));
                i++;
            }
        }

        if (lineUp.Goalkeeper.Key != null)
        {
            // The keeper placeholder has dragging disabled. The keeper glyph goes into child 0,
            // and that child's local position is then overwritten with the stored goalkeeper
            // coordinate, replacing the scaled position set by CreatePlaceHolder.
            CreatePlaceHolder(FieldLib.keeperPanel, Vector3.zero).GetComponentInChildren<DraggablePlaceHolder>().enabled = false;
            KickerToKickerGlyph[lineUp.Goalkeeper.Key].transform.SetParent(FieldLib.keeperPanel.transform.GetChild(0), false);
            KickerToKickerGlyph[lineUp.Goalkeeper.Key].SetActive(true);

            FieldLib.keeperPanel.transform.GetChild(0).localPosition = lineUp.Goalkeeper.Value;
        }
        else if (lineUp.GetAllFieldKickers().Count < 11)
        {
            // With no goalkeeper and fewer than 11 field kickers, an empty keeper placeholder is
            // still created; with 11 or more, none is created.
            CreatePlaceHolder(FieldLib.keeperPanel, Vector3.zero).GetComponentInChildren<DraggablePlaceHolder>().enabled = false;
        }
        var benchSlotIndex = 0;
        Debug.Log("<color=white> LineUp Bench Size: " + lineUp.Bench.Count + "</color>");
        foreach (KeyValuePair<Kicker, Vector2> item in lineUp.Bench)
        {
            if(item.Key != null)
            {
                Debug.Log("Bench.Key: " + item.Key.GetFullFormattedName(false));
                // Only non-null bench entries advance benchSlotIndex, so kickers fill bench slots in order
                // with no gaps.
                KickerToKickerGlyph[item.Key].transform.SetParent(benchPanel.transform.GetChild(benchSlotIndex), false);
                KickerToKickerGlyph[item.Key].SetActive(true);
                // A kicker already substituted out shows the sub-out icon in its bench slot.
                if (item.Key.MatchKicker.substitutedOut != 0)
                {
                    KickerToKickerGlyph[item.Key].GetComponent<LineUpKickerLib>().SubOutIcon.SetActive(true);
                }
                benchSlotIndex++;
            }
            else
            {
                Debug.Log("Empty Bench Position");
            }
        }
    }

    /// <summary>
    /// Orders the rows by stored position, with ties kept in insertion order because OrderBy is
    /// stable, and kickers at None grouped together. The loop reads kickersByPosition up to
    /// kickerDetailsObjects.Count. This holds because CreateKickerDetails adds every kicker to both
    /// maps.
    /// </summary>
    public void ReSort()
    {
        var kickersByPosition = KickerIsOnDict.ToList().OrderBy(x => x.Value).ToList();
        for (int i = 0; i < kickerDetailsObjects.Count; i++)
        {
            kickerDetailsObjects[kickersByPosition[i].Key].transform.SetSiblingIndex(i);
        }

        // After the sort, every substituted-out kicker's row is moved to the end, and the glyph's
        // grandparent is also moved last among its siblings.
        foreach (KeyValuePair<Kicker, GameObject> kvp in kickerDetailsObjects)
        {
            if (kvp.Key.MatchKicker.substitutedOut != 0)
            {
                kvp.Value.transform.SetAsLastSibling();
                KickerToKickerGlyph[kvp.Key].transform.parent.parent.SetAsLastSibling();
            }
        }
        // Bench slots with one child or none are deactivated; nothing here reactivates a slot.
        foreach (Transform child in benchPanel.transform)
        {
            if(child.childCount <= 1)
            {
                child.gameObject.SetActive(false);
            }
        }
    }

    void Awake()
    {
        // Both popup buttons do nothing when MouseButtonControl has recorded button 1 as the last
        // press; the reset to -1 means no button is recorded at start.
        MouseButtonControl.lastMouseButton = -1;
        systemOfPlayButton.onClick.AddListener(() =>
        {
            if (MouseButtonControl.lastMouseButton != 1)
            {
                // The lineup is saved before the system-of-play popup opens, so the popup starts
                // from the current arrangement.
                SaveLineUp();
                ShowSystemOfPlayPopup();
            }
        });

        teamTasksButton.onClick.AddListener(() =>
        {
            if (MouseButtonControl.lastMouseButton != 1)
            {
                ShowTeamTasksPopup();
            }
        });

        // The dictionaries are created here, and InitKickers calls Clear on them, so it must run
        // after Awake. mlfg is the live-feed GUI; CreateKickerDetails and NoteSubstitution both
        // depend on it.
        KickerIsOnDict = new Dictionary<Kicker, Kicker.NewPositions>();
        kickerToRow = new Dictionary<Kicker, TacticBoardKickerTableRowGUI>();
        kickerDetailsObjects = new Dictionary<Kicker, GameObject>();
        mlfg = SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef;
    }

    /// <summary>
    /// Writes both counters to their labels, red at zero and white otherwise. It also clears the
    /// phase flag, so the next new substitution again costs one phase.
    /// </summary>
    public void InitSubstitutionCounter()
    {
        loadLineUpManager.PhrasesCount.text = loadLineUpManager.PhrasesCountValue.ToString();
        loadLineUpManager.SubstitutionCount.text = loadLineUpManager.SubstitutionCountValue.ToString();

        loadLineUpManager.PhrasesCount.color = loadLineUpManager.PhrasesCountValue == 0 ? Color.red : Color.white;
        loadLineUpManager.SubstitutionCount.color =loadLineUpManager.SubstitutionCountValue == 0 ? Color.red : Color.white;
        
        loadLineUpManager.SubstitutionPhaseReduced = false;
        
    }

    void Start()
    {
        // Caches the field's width and height from the RectTransform's sizeDelta.
        FieldWidth = FieldPanel.GetComponent<RectTransform>().sizeDelta.x;
        FieldHeight = FieldPanel.GetComponent<RectTransform>().sizeDelta.y;
    }

    /// <summary>
    /// TempSubstitution maps each pending outgoing kicker to its incoming kicker. The first branch
    /// is taken when kickerIn was pending as outgoing or kickerOut was pending as incoming. In that
    /// case the loop rewrites the matching entries of the live feed's TempSubstitutions list
    /// instead of recording a new swap. The i-- after each RemoveAt keeps the index on the entry
    /// that moved into the freed slot.
    /// </summary>
    public void NoteSubstitution(Kicker kickerOut, Kicker kickerIn)
    {
        if (loadLineUpManager.TempSubstitution.ContainsKey(kickerIn) || loadLineUpManager.TempSubstitution.ContainsValue(kickerOut))
        {
            for (int i = 0; i < mlfg.TacticModeGUI.TempSubstitutions.Count; i++)
            {
                // This swap exactly reverses a pending one, so the entry is dropped and one
                // substitution is refunded. The phase is refunded, and the phase flag cleared,
                // only when no pending entries remain. For example, starting from 3 phases and 5
                // substitutions, two swaps leave 2 and 3, and undoing both restores 3 and 5.
                if (mlfg.TacticModeGUI.TempSubstitutions[i].IncomingKicker == kickerOut && mlfg.TacticModeGUI.TempSubstitutions[i].OutcomingKicker == kickerIn)
                {
                    mlfg.TacticModeGUI.TempSubstitutions.RemoveAt(i);
                    i--;
                    if (mlfg.TacticModeGUI.TempSubstitutions.Count == 0)
                    {
                        loadLineUpManager.PhrasesCountValue += 1;
                        loadLineUpManager.SubstitutionPhaseReduced = false;
                    }
                    loadLineUpManager.SubstitutionCountValue += 1;
                    loadLineUpManager.TempSubstitution.Remove(kickerIn);


                    KickerToKickerGlyph[kickerOut].GetComponent<LineUpKickerLib>().SubOutIcon.SetActive(false);
                    KickerToKickerGlyph[kickerOut].GetComponent<LineUpKickerLib>().SubInIcon.SetActive(false);

                    KickerToKickerGlyph[kickerIn].GetComponent<LineUpKickerLib>().SubOutIcon.SetActive(false);
                    KickerToKickerGlyph[kickerIn].GetComponent<LineUpKickerLib>().SubInIcon.SetActive(kickerIn.MatchKicker.substitutedIn != 0);
                }
                else if (mlfg.TacticModeGUI.TempSubstitutions[i].IncomingKicker == kickerOut && mlfg.TacticModeGUI.TempSubstitutions[i].OutcomingKicker != kickerIn)
                {
                    loadLineUpManager.TempSubstitution.Remove(mlfg.TacticModeGUI.TempSubstitutions[i].OutcomingKicker);

                    Kicker oldoutkicker = mlfg.TacticModeGUI.TempSubstitutions[i].OutcomingKicker;
                    KickerToKickerGlyph[oldoutkicker].GetComponent<LineUpKickerLib>().SubOutIcon.SetActive(true);
                    KickerToKickerGlyph[oldoutkicker].GetComponent<LineUpKickerLib>().SubInIcon.SetActive(false);
                    mlfg.TacticModeGUI.TempSubstitutions.RemoveAt(i);
                    i--;
                    // The minute passed is the current minute minus the value
                    // ReturnCurrentOvertimeMinute returns for it in the current half.
                    mlfg.TacticModeGUI.AddTempSubstitution(kickerOut.CurrentClub.MatchTeam, (mlfg.MEP.CurrentMinute - mlfg.MEP.ReturnCurrentOvertimeMinute(mlfg.MEP.CurrentMinute, mlfg.MEP.CurrentHalfTime)), oldoutkicker.MatchKicker, kickerIn.MatchKicker);

                    loadLineUpManager.TempSubstitution.Remove(oldoutkicker);
                    loadLineUpManager.TempSubstitution.Add(oldoutkicker, kickerIn);

                    KickerToKickerGlyph[kickerOut].GetComponent<LineUpKickerLib>().SubOutIcon.SetActive(false);
                    KickerToKickerGlyph[kickerOut].GetComponent<LineUpKickerLib>().SubInIcon.SetActive(false);

                    KickerToKickerGlyph[kickerIn].GetComponent<LineUpKickerLib>().SubOutIcon.SetActive(false);
                    KickerToKickerGlyph[kickerIn].GetComponent<LineUpKickerLib>().SubInIcon.SetActive(true);
                }
                else if (mlfg.TacticModeGUI.TempSubstitutions[i].IncomingKicker != kickerOut && mlfg.TacticModeGUI.TempSubstitutions[i].OutcomingKicker == kickerIn)
                {
                    loadLineUpManager.TempSubstitution.Remove(mlfg.TacticModeGUI.TempSubstitutions[i].OutcomingKicker);

                    var backup = mlfg.TacticModeGUI.TempSubstitutions[i].IncomingKicker;
                    mlfg.TacticModeGUI.TempSubstitutions.RemoveAt(i);
                    i--;
                    mlfg.TacticModeGUI.AddTempSubstitution(kickerOut.CurrentClub.MatchTeam, (mlfg.MEP.CurrentMinute - mlfg.MEP.ReturnCurrentOvertimeMinute(mlfg.MEP.CurrentMinute, mlfg.MEP.CurrentHalfTime)), kickerOut.MatchKicker, backup.MatchKicker);

                    loadLineUpManager.TempSubstitution.Remove(kickerIn);
                    loadLineUpManager.TempSubstitution.Add(kickerOut, backup);

                    KickerToKickerGlyph[kickerOut].GetComponent<LineUpKickerLib>().SubOutIcon.SetActive(true);
                    KickerToKickerGlyph[kickerOut].GetComponent<LineUpKickerLib>().SubInIcon.SetActive(false);

                    KickerToKickerGlyph[kickerIn].GetComponent<LineUpKickerLib>().SubOutIcon.SetActive(false);
                    KickerToKickerGlyph[kickerIn].GetComponent<LineUpKickerLib>().SubInIcon.SetActive(kickerIn.MatchKicker.substitutedIn != 0);
                }
                
            }
        }
        else
        { 
        
            // A new swap costs one substitution. It costs one phase only for the first swap after
            // the flag was cleared, so several swaps in one phase use up a single phase.
            mlfg.TacticModeGUI.AddTempSubstitution(kickerOut.CurrentClub.MatchTeam, (mlfg.MEP.CurrentMinute - mlfg.MEP.ReturnCurrentOvertimeMinute(mlfg.MEP.CurrentMinute, mlfg.MEP.CurrentHalfTime)), kickerOut.MatchKicker, kickerIn.MatchKicker);
            if (!loadLineUpManager.SubstitutionPhaseReduced)
            {
                loadLineUpManager.PhrasesCountValue -= 1;
                loadLineUpManager.SubstitutionPhaseReduced = true;
            }
            loadLineUpManager.SubstitutionCountValue -= 1;
            loadLineUpManager.TempSubstitution.Add(kickerOut, kickerIn);
            KickerToKickerGlyph[kickerOut].GetComponent<LineUpKickerLib>().SubOutIcon.SetActive(true);
            KickerToKickerGlyph[kickerOut].GetComponent<LineUpKickerLib>().SubInIcon.SetActive(false);

            KickerToKickerGlyph[kickerIn].GetComponent<LineUpKickerLib>().SubInIcon.SetActive(true);
        }
        loadLineUpManager.PhrasesCount.text = loadLineUpManager.PhrasesCountValue.ToString();
        loadLineUpManager.SubstitutionCount.text = loadLineUpManager.SubstitutionCountValue.ToString();
        // Each label turns red at zero; otherwise it keeps its current colour rather than
        // resetting to white.
        loadLineUpManager.PhrasesCount.color = loadLineUpManager.PhrasesCountValue == 0 ? Color.red : loadLineUpManager.PhrasesCount.color;
        loadLineUpManager.SubstitutionCount.color = loadLineUpManager.SubstitutionCountValue == 0 ? Color.red : loadLineUpManager.SubstitutionCount.color;
    }

    /// <summary>
    /// Opens the system-of-play popup with a fresh lineup snapshot in the manager's currentLineUp.
    /// It also hands the popup this GUI and the manager, so that ApplyChanges can act on them.
    /// </summary>
    private void ShowSystemOfPlayPopup()
    {
        GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(() =>
        {
            loadLineUpManager.currentLineUp = BuildLineUp(false);
            var systemOfPlayPopUp = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.SubstitutionPlayingSystemPopup).GetComponent<SubstitutionPlayingSystemPopup>();
            systemOfPlayPopUp.LoadLineUpManager = LoadLineUpManager;
            systemOfPlayPopUp.PlayingSystemGUI.SubManager = loadLineUpManager;
            systemOfPlayPopUp.LineUpGUI = this;
            // The apply listeners are cleared before the new one is added, so apply despawns the
            // popup and runs ApplyChanges only once per click.
            systemOfPlayPopUp.ApplyButton.onClick.RemoveAllListeners();
            systemOfPlayPopUp.ApplyButton.onClick.AddListener(() =>
            {
                GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
                GameManager.Instance.GetCurrentUser();
                systemOfPlayPopUp.ApplyChanges();

            });
            systemOfPlayPopUp.CloseButton.onClick.AddListener(() =>
            {
                GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
            });
        });
    }

    /// <summary>
    /// Opens the team-tasks popup; its close button has its listeners reset to a single handler
    /// that despawns the popup.
    /// </summary>
    private void ShowTeamTasksPopup()
    {
        GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(() =>
        {
            var teamTaskPopup = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.LineUpTeamTaskPopUp).GetComponent<TeamTaskPopUp>();
            teamTaskPopup.CloseButton.onClick.RemoveAllListeners();
            teamTaskPopup.CloseButton.onClick.AddListener(() =>
            {
                GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
            });
        });
    }
}
