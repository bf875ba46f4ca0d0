/*
 * Shows the statistics GUI on start, calling Init only when it was hidden, and ends and hides it
 * on end.
 */
using UnityEngine;

public class TacticsBoard_StatisticsPanel : TacticsBoard_InformationPanel
{
	#region Fields
		
		[SerializeField]
		private MatchboardStatisticsGUI statisticsGUI;
		
	#endregion

	#region Methods
		
		public override void OnStart()
		{
			if (!statisticsGUI.gameObject.activeInHierarchy)
			{
				statisticsGUI.gameObject.SetActive(true);
				statisticsGUI.Init();
			}
		}

		/// <summary>
		/// Hiding it here lets the next OnStart call Init again.
		/// </summary>
		public override void OnEnd()
		{
			statisticsGUI.OnEnd();
			statisticsGUI.gameObject.SetActive(false);
		}
		
	#endregion
}
