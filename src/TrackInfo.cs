/// <summary>
/// One track from a list reply, with every field kept as text; KeepNewVersion parses the numeric
/// fields.
/// </summary>
public class TrackInfo
{
	public string name;
	public string createdBy;
	public string idUserTrack;
	public string downloaded;
	public string content;
	public string ratingAverage;
	public string trackVersion;
	public string bestLap;
	public string country;
	public string trackWinner;
}
