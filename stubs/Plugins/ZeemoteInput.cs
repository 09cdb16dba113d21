// Stand-in for the Zeemote SDK's ZeemoteInput: no controller is ever found.
using UnityEngine;

public static class ZeemoteInput
{
	public static void SetupPlugin()
	{
	}

	public static bool IsConnected(int controllerId)
	{
		return false;
	}

	public static void FindAvailableControllers()
	{
	}

	// Null: no controller found.
	public static string[] GetControllerNameList()
	{
		return null;
	}

	public static YieldInstruction ConnectControllerAsync(int controllerId, int index)
	{
		return null;
	}

	public static int GetError(int controllerId)
	{
		return 1;
	}
}
