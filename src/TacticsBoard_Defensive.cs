/// <summary>
/// Information panel with no behaviour: start, end and the Unity callbacks are all empty.
/// </summary>
public class TacticsBoard_Defensive : TacticsBoard_InformationPanel {
    public override void OnEnd() { }

    public override void OnStart() { }

    private void Start() { }

    private void Update() { }
}
