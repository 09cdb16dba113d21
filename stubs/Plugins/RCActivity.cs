// Stand-in for the Java ads activity that the Android bridge reaches: prints what it would show.
namespace AndroidPlugins
{
	public class RCActivity
	{
		static RCActivity instance = new RCActivity();

		public static RCActivity GetInstance_RCActivity()
		{
			return instance;
		}

		public void displayInterstitial()
		{
			System.Console.WriteLine("Ads: display interstitial");
		}

		public void criaSolicitacaoDeAnuncio()
		{
			System.Console.WriteLine("Ads: request an ad");
		}
	}
}
