/*
 * Holds one play style's tactical choices: five tactic selections, an on/off flag per attack side,
 * a formation index and a lineup. A new instance starts with every attack side off and formation
 * 0. LoadDefaultValues then fills the tactics and sides from the design-data preset for the style
 * and caches the style's formation prefabs. The lineup is built lazily the first time
 * SelectedLineUp is read. Copy builds a second instance by loading defaults and then overwriting
 * each setting and the lineup from the source.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Utils;

public class PlayStyle
{
	public Enums.Tactics.PlayStyle.ID PlayStyleType { get; private set; }
	/// <summary>
	/// Backing field for SelectedLineUp. It stays null until a lineup is generated or set, and
	/// HasSelectedLineUp tests it without triggering generation.
	/// </summary>
	private LineUp selectedLineUp;
	/// <summary>
	/// Reading this property has a side effect: it generates and stores a lineup when none exists
	/// yet.
	/// </summary>
	public LineUp SelectedLineUp { get => InitPlayStyleLineUp(); private set => selectedLineUp = value; }
	public Enums.Tactics.PlayStyle.OffensiveTurnUp SelectedOffensiveTurnUpTactic { get; private set; }
	public Enums.Tactics.PlayStyle.OffensiveOpponentHalf SelectedOffensiveOpponentHalfTactic { get; private set; }
	public Enums.Tactics.PlayStyle.OffensiveOwnHalf SelectedOffensiveOwnHalfTactic { get; private set; }
	public Enums.Tactics.PlayStyle.DefensiveTurnUp SelectedDefensiveTurnUpTactic { get; private set; }
	public Enums.Tactics.PlayStyle.DefensivePressing SelectedDefensivePressingTactic { get; private set; }
	public bool[] AttackSide { get; private set; }
	/// <summary>
	/// Number of AttackSides enum members, which fixes AttackSide's length; SetAttackSide rejects
	/// indexes outside it.
	/// </summary>
	private int _attackSidesCount;
	public int SelectedFormation { get; private set; }
	/// <summary>
	/// Formation prefabs for this style, loaded from the FormationLibrary on first need;
	/// SelectedFormation indexes into this list.
	/// </summary>
	private List<GameObject> _formationPrefabs;

	public bool HasSelectedLineUp => selectedLineUp != null;

	public PlayStyle(Enums.Tactics.PlayStyle.ID playStyleType)
	{
		this._attackSidesCount = Enum.GetNames(typeof(Enums.Tactics.PlayStyle.AttackSides)).Length;
		this.PlayStyleType = playStyleType;
		this.AttackSide = new bool[_attackSidesCount];
		this.SelectedFormation = 0;
	}

	public void LoadDefaultValues()
	{
		// The style's enum value is used directly as the index into the preset list, so the
		// presets must be ordered like the ID enum.
		int playStyleIdx = ((int)PlayStyleType);

		PlayStyleSetting playstyle = GameDesignData.PlayStyleSettings.PlayStylePresetSettings[playStyleIdx];
		SelectedOffensiveTurnUpTactic = playstyle.DefaultOffensiveTurnUpTactic;
		SelectedOffensiveOpponentHalfTactic = playstyle.DefaultOffensiveOpponentHalfTactic;
		SelectedOffensiveOwnHalfTactic = playstyle.DefaultOffensiveOwnHalfTactic;
		SelectedDefensiveTurnUpTactic = playstyle.DefaultDefensiveTurnUpTactic;
		SelectedDefensivePressingTactic = playstyle.DefaultDefensivePressingTactic;
		// Each preset must supply at least _attackSidesCount DefaultAttackSide entries for this
		// loop to stay in range.
		for (int i = 0; i < _attackSidesCount; i++)
		{
			AttackSide[i] = playstyle.DefaultAttackSide[i].Active;
		}

		FormationLibrary formationLibrary = GUIManager.Instance.RefLib.FormationLibrary.GetComponent<FormationLibrary>();
		_formationPrefabs = formationLibrary.GetPlayStyleFormationObjects(PlayStyleType);
		// Re-applies the current index rather than resetting it, so a formation set before this
		// call survives.
		SetFormation(SelectedFormation);
	}

	public FormationID GetSelectedFormationID()
	{
		// Drops every non-digit and parses what remains. A prefab named, say, "Formation_4-4-2"
		// splits into empty pieces plus 4, 4 and 2, joins to "442" and yields 442. A name without
		// digits leaves nothing to parse, and int.Parse throws.
		string[] formationName = Regex.Split(GetPlayStyleFormations()[SelectedFormation].name, "[^\\d]");
		int formattedFormationId = int.Parse(string.Join("", formationName));
		return new FormationID(formattedFormationId);
	}

	public List<GameObject> GetPlayStyleFormations()
	{
		if (_formationPrefabs == null)
		{
			FormationLibrary formationLibrary = GUIManager.Instance.RefLib.FormationLibrary.GetComponent<FormationLibrary>();
			_formationPrefabs = formationLibrary.GetPlayStyleFormationObjects(PlayStyleType);
		}

		return _formationPrefabs;
	}

	public void SetFormation(int formationIndex)
	{
		SelectedFormation = formationIndex;
	}

	public LineUp InitPlayStyleLineUp()
	{
		// Generation happens only while no lineup is stored. It builds a formation-shaped lineup
		// for this style and formation index, then fills it with the most experienced of the
		// current user's club kickers; SetFormation alone does not rebuild it.
		if (selectedLineUp == null)
		{
			selectedLineUp = LineUpHelper.GeneratePlayStyleBasedFormationLineUp(PlayStyleType, SelectedFormation);
			selectedLineUp = LineUpHelper.GenerateOptimalLineUp(selectedLineUp, GameManager.Instance.GetClubOfCurrentUser().Kickers, LineUpHelper.LineUpOption.MostExperienced);
		}

		return selectedLineUp;
	}

	public void SetSelectedLineUp(LineUp lineUp)
	{
		selectedLineUp = lineUp;
	}

	public void SetOffensiveTurnUpTactic(Enums.Tactics.PlayStyle.OffensiveTurnUp selectedOption)
	{
		SelectedOffensiveTurnUpTactic = selectedOption;
	}

	public void SetDefensiveTurnUpTactic(Enums.Tactics.PlayStyle.DefensiveTurnUp selectedOption)
	{
		SelectedDefensiveTurnUpTactic = selectedOption;
	}

	public void SetOffensiveOpponentHalfTactic(Enums.Tactics.PlayStyle.OffensiveOpponentHalf selectedOption)
	{
		SelectedOffensiveOpponentHalfTactic = selectedOption;
	}

	public void SetOffensiveOwnHalfTactic(Enums.Tactics.PlayStyle.OffensiveOwnHalf selectedOption)
	{
		SelectedOffensiveOwnHalfTactic = selectedOption;
	}

	public void SetDefensivePressingTactic(Enums.Tactics.PlayStyle.DefensivePressing selectedOption)
	{
		SelectedDefensivePressingTactic = selectedOption;
	}

	public void SetAttackSide(Enums.Tactics.PlayStyle.AttackSides side, bool value)
	{
		int sideIdx = ((int)side);
		// An out-of-range side only logs an error, and AttackSide is left unchanged.
		if (sideIdx >= 0 && sideIdx < _attackSidesCount)
		{
			AttackSide[sideIdx] = value;
		}
		else
		{
			Debug.LogError("Error: Tried to set attack side for play style: " + PlayStyleType.ToString() + " but side index is out of bound: " + sideIdx.ToString());
		}
	}

	public static PlayStyle Copy(PlayStyle src)
	{
		PlayStyle playStyle = new PlayStyle(src.PlayStyleType);
		// Loading defaults first also loads the formation prefab list, which the setters below do
		// not touch.
		playStyle.LoadDefaultValues();
		playStyle.SetOffensiveTurnUpTactic(src.SelectedOffensiveTurnUpTactic);
		playStyle.SetOffensiveOpponentHalfTactic(src.SelectedOffensiveOpponentHalfTactic);
		playStyle.SetOffensiveOwnHalfTactic(src.SelectedOffensiveOwnHalfTactic);
		playStyle.SetDefensiveTurnUpTactic(src.SelectedDefensiveTurnUpTactic);
		playStyle.SetDefensivePressingTactic(src.SelectedDefensivePressingTactic);
		// Source flags are read by positions 0, 1 and 2 and written through the left, right and
		// middle enum values.
		playStyle.SetAttackSide(Enums.Tactics.PlayStyle.AttackSides.left, src.AttackSide[0]);
		playStyle.SetAttackSide(Enums.Tactics.PlayStyle.AttackSides.right, src.AttackSide[1]);
		playStyle.SetAttackSide(Enums.Tactics.PlayStyle.AttackSides.middle, src.AttackSide[2]);
		playStyle.SetFormation(src.SelectedFormation);
		// Forces the source lineup to be generated, so LineUp.Copy gets a lineup even if the
		// source's SelectedLineUp was never read.
		src.InitPlayStyleLineUp();
		playStyle.selectedLineUp = LineUp.Copy(src.selectedLineUp);
		return playStyle;
	}
}
