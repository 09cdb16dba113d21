/*
 * Posts one usage event (platform, device id, item, game and store) as a form to the stats server;
 * the call returns without posting when no device id is available.
 */
using UnityEngine;

public class SendStatistics {

	static string deviceID;
	static WWW toPost = null;
	
	public static void send(string str){
		
		WWWForm stat = new WWWForm();

			stat.AddField( "platform", WWW.EscapeURL(MainScript.PLATFORM));
		
	
			// The id is fetched once and cached; a null result ends this call and is retried on
			// the next.
			if (deviceID == null){
			deviceID = MenuStore.GetUniqueID();
				
				if (deviceID == null){
					
					return;
				} 
			}
		
		
		
		
		stat.AddField( "identifier", deviceID);
		stat.AddField( "scene_item", WWW.EscapeURL(str));
		
		stat.AddField( "game", WWW.EscapeURL("RC Mini Racing"));
		
		stat.AddField( "store", WWW.EscapeURL(MainScript.STORE));

		toPost = new WWW("http://www.stats-server.example/games/htr/statistics.php",stat);
		

	}
}
