// Stand-in for the Tapjoy SDK's TapjoyController: no points are ever earned.
public static class TapjoyController
{
	public static void RequestGetTapPoints()
	{
	}

	public static void RequestFeaturedApp(int currencyAmount)
	{
	}

	public static int GetTotalTapPoints()
	{
		return 0;
	}

	public static bool RequestSpendTapPoints(int points)
	{
		return false;
	}

	public static void ShowOffers()
	{
		System.Console.WriteLine("Tapjoy: show offers");
	}
}
