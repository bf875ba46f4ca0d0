/*
 * Youth team view holding three sub-views, a team anchor and a nested menu control. It links into
 * YouthTeamGUIProcessor's owner on Awake and unlinks before a GUI reference check on destroy.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class YouthTeamGUI : MonoBehaviour
{
	public enum GroupSelection
	{
		AllGroups,
		Group_A,
		Group_B,
		Group_C,
		Group_D,
		Group_E,
		Group_F
	}

	public GameObject CWManagementView;

	public GameObject CWAcademyView;

	public GameObject CWLeagueView;

	public Transform TeamAnchor;

	public SubSubMenuButtonControl NestedSubMenuControl;

	private void Awake()
	{
		SMUtils.Select<YouthTeamGUIProcessor>().Owner.GUIRef = this;
	}

	private void OnDestroy()
	{
		SMUtils.Select<YouthTeamGUIProcessor>().Owner.GUIRef = null;
		SMControl.Instance.CheckGUIRef();
	}
}
