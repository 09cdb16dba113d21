/*
 * Polls Tapjoy for points every five seconds and requests spending of any it finds. Once the
 * balance is back to zero, it adds the spent amount to the coin total, saves that total and shows
 * the earned-coins panel.
 */
using UnityEngine;

public class CheckEarnedCoins : MonoBehaviour {
	
	private bool requestedSpentPoints = false;
	private float elapsedTime = 0;
	private int earnedCoins = 0;
	public SpriteText earnedMsg;
	public UIPanelManager panelManager;
	
	public void Start()
	{
		TapjoyController.RequestGetTapPoints();
		TapjoyController.RequestFeaturedApp(20);
		this.elapsedTime = Time.realtimeSinceStartup;
	}
	
	public void Update()
	{
		if (panelManager.CurrentPanel.name == "EARNED COINS")
			return;
		
		if (TapjoyController.GetTotalTapPoints() > 0) {
			this.earnedCoins = TapjoyController.GetTotalTapPoints();
			this.requestedSpentPoints = TapjoyController.RequestSpendTapPoints(this.earnedCoins);
		}
		
		// Awarding only when the balance is zero and earnedCoins is set grants the coins once, and
		// resetting earnedCoins stops a repeat award.
		if (TapjoyController.GetTotalTapPoints() == 0 && this.earnedCoins > 0)
		{
			MainScript.addToGrana((uint)this.earnedCoins);
			Debug.Log("Earned Coins: "+this.earnedCoins);
			earnedMsg.Text = "CONGRATULATIONS! YOU\nEARNED " + this.earnedCoins + " COINS!";
			panelManager.BringIn("EARNED COINS");
			this.earnedCoins = 0;
			PlayerPrefs.SetInt("grana", (int)MainScript.getGrana());
		}
		
		if (Time.realtimeSinceStartup > this.elapsedTime)
		{
			TapjoyController.RequestGetTapPoints();
			// elapsedTime holds the time of the next poll, five seconds ahead.
			this.elapsedTime = Time.realtimeSinceStartup + 5;
		}
	}
}
