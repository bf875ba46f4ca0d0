/*
 * A panel whose OnStart and OnEnd hooks do nothing.
 */
using UnityEngine;

public class TacticsBoard_Test : TacticsBoard_InformationPanel
{
    #region Methods

    public override void OnEnd()
    {

    }

    public override void OnStart()
    {

    }
		
    #endregion
}
