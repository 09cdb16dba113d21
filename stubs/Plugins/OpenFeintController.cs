// Stand-in for the OpenFeint SDK's OpenFeintController: prints what it would report or show.
public static class OpenFeintController
{
	public static void ReportScore(int score, string displayText, string leaderboardId)
	{
		System.Console.WriteLine("OpenFeint: score " + score + " (" + displayText + ") to leaderboard " + leaderboardId);
	}

	public static void ViewLeaderBoard(string leaderboardId)
	{
		System.Console.WriteLine("OpenFeint: show leaderboard " + leaderboardId);
	}

	public static void ViewDashboard()
	{
		System.Console.WriteLine("OpenFeint: show dashboard");
	}
}
