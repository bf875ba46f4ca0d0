/// <summary>
/// An item on the matchboard.
/// </summary>
public interface IMatchboardItem
{
    void CalculateGUI();
    void UpdateKickers();
}
