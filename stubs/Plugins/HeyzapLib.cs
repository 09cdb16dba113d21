// Stand-in for the Heyzap SDK's HeyzapLib: prints.
public static class HeyzapLib
{
	public static void load(string appId)
	{
		System.Console.WriteLine("Heyzap: load " + appId);
	}

	public static void checkin()
	{
		System.Console.WriteLine("Heyzap: check-in");
	}
}
