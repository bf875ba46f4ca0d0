/// <summary>
///     Class that contains the collected match data for a comparison (mainly needed for the match comperaison GUI)
/// </summary>
[System.Serializable]
public class MatchComparisonData
{
	/// <summary>
	/// Left and right figures are paired for the two sides of the comparison view; the MaxBarValue
	/// fields scale the bars.
	/// </summary>
	public float rightRunPerf, leftRunPerf;
	public float runPerfLeftMaxBarValue, runPerfRightMaxBarValue;
	public float runPerfHighest;

	public int leftChances, rightChances;

	public int leftBallcontrol, rightBallcontrol;
	public int leftTackleQuota, rightTackleQuota;
	public int leftFouls, rightFouls;
	public int leftPassQuota, rightPassQuota;

	public int chancesMaxBarValue;
	public int foulsMaxBarValue;
	public int goalMaxBarValue;
}
