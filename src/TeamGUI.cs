/*
 * Team screen view that registers with TeamGUIProcessor's owner on Awake. On destroy it hands
 * every child under Anchor back to Pool, clears the link and triggers a GUI reference check.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeamGUI : MonoBehaviour
{
	public Transform Anchor;

	public GameObject LineUpView;

	public GameObject CWTrainingView;

	public GameObject CWTrainingCampView;

	public GameObject CWJouthKickerView;

	public GameObject CWTacticsView;

	public GameObject U23View;

	public GameObject TrainingTable;

	private void Awake()
	{
		SMUtils.Select<TeamGUIProcessor>().Owner.GUIRef = this;
	}

	private void OnDestroy()
	{
		foreach (Transform item in Anchor)
		{
			Pool.Destroy(item.gameObject);
		}
		SMUtils.Select<TeamGUIProcessor>().Owner.GUIRef = null;
		SMControl.Instance.CheckGUIRef();
	}
}
