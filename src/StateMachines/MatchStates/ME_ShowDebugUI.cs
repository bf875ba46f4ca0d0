/*
 * Drives the debug canvas: entering runs its setter methods and leaving resets its amounts.
 */
using StateMachines.MatchViewStates;

using UnityEngine;

namespace StateMachines.MatchStates
{
	public class ME_ShowDebugUI : State<MatchEngineProcessor>
	{
		#region Singleton

		private static ME_ShowDebugUI _instance;
		public static ME_ShowDebugUI Instance
		{
			get
			{
				if (_instance == null)
				{
					new ME_ShowDebugUI();
				}
				return _instance;
			}
		}

		private ME_ShowDebugUI()
		{
			if (_instance != null)
			{
				return;
			}
			_instance = this;
		}
		#endregion


		/// <summary>
		/// Set on entry and reused by ExitState.
		/// </summary>
		private MatchEngineProcessor _owner;

		public override void EnterState(MatchEngineProcessor owner)
		{
			_owner = owner;

			_owner.CanvasAccessor.UICallSetterMethods();
		}

		public override void ExitState(MatchEngineProcessor owner)
		{
			_owner.CanvasAccessor.ResetAmounts();
		}
	}
}
