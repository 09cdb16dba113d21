/*
 * Holds a track list reply: the page and track counts as text and the TrackInfo entries that
 * RequestListTrackParseJSON adds.
 */
using System.Collections;

public class ListTrackMessageJSON : MessageJSON
{
	public string numPages;
	public string totalTracks;
	public ArrayList listTracks = new ArrayList();
}
