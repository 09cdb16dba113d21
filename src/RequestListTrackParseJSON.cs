/*
 * Parses the track list reply into a ListTrackMessageJSON with one TrackInfo per entry of
 * listTracks. For each downloaded track whose server version is newer than the saved one, it
 * stores an updated record under a temporary key and counts it. If any were counted, the scene's
 * MenuInicial is told to show its update button with that count.
 */
using UnityEngine;
using System.Text.Json;

public class RequestListTrackParseJSON : ParseJSON
{
	protected override MessageJSON CreateMessage(JsonElement root)
	{
		ListTrackMessageJSON message = new ListTrackMessageJSON();
		message.numPages = GetString(root, "numPages");
		message.totalTracks = GetString(root, "totalTracks");
		
		int updates = 0;
		// A missing listTracks throws here; ParseJSON.Parse catches it and the whole reply becomes
		// null.
		foreach (JsonElement item in root.GetProperty("listTracks").EnumerateArray())
		{
			TrackInfo track = new TrackInfo();
			track.name = GetString(item, "name");
			track.createdBy = GetString(item, "createdBy");
			track.idUserTrack = GetString(item, "idUserTrack");
			track.downloaded = GetString(item, "downloaded");
			track.content = GetString(item, "content");
			track.ratingAverage = GetString(item, "ratingAverage");
			track.trackVersion = GetString(item, "trackVersion");
			track.bestLap = GetString(item, "bestLap");
			track.country = GetString(item, "country");
			track.trackWinner = GetString(item, "trackWinner");
			message.listTracks.Add(track);
			
			// Each track is added to the message before the version check, whether or not it is
			// newer.
			if (KeepNewVersion(track))
				updates++;
		}
		// The menu's button shows the updates the version check has just kept.
		MenuInicial menu = (MenuInicial)Object.FindObjectOfType(typeof(MenuInicial));
		if (menu != null && updates > 0)
			menu.UpdateStateButton(true, updates);
		return message;
	}
	
	/// <summary>
	/// A newer version of a downloaded track is kept under "trackInfo_<id>_tmp" until the menu applies it.
	/// </summary>
	private bool KeepNewVersion(TrackInfo track)
	{
		if (!PlayerPrefs.HasKey("trackInfo_" + track.idUserTrack))
			return false;
		
		CustomTrackInfo cti = new CustomTrackInfo(PlayerPrefsX.GetStringArray("trackInfo_" + track.idUserTrack));
		// A non-numeric version throws, which also turns the whole reply into null through Parse.
		if (int.Parse(track.trackVersion) > cti.TrackVersion)
		{
			cti.TrackName = track.name;
			cti.Username = track.createdBy;
			cti.TrackID = int.Parse(track.idUserTrack);
			cti.TotalDownloads = track.downloaded;
			cti.TrackDesign = track.content;
			cti.RateAverage = int.Parse(track.ratingAverage);
			cti.TrackVersion = int.Parse(track.trackVersion);
			// The round trip through text truncates to hundredths: "75.456" gives "1:15:45", then
			// 75.45.
			cti.BestLap = HTRUtils.GetFromFmtTime(HTRUtils.FmtTime(track.bestLap));
			cti.IsPlayer = false;
			cti.IsShared = true;
			cti.IsClosed = true;
			// The saved record under the plain key is left as it was.
			PlayerPrefsX.SetStringArray("trackInfo_" + track.idUserTrack + "_tmp", cti.ToStringArray());
			return true;
		}
		return false;
	}
}
