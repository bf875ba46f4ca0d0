/// <summary>
/// The start: does Unity's part for the game's scripts (scene builders, frames, typed commands).
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		return 0;
	}
}
