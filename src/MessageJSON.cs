/// <summary>
/// The basic reply of ParseJSON; only RequestShareTrackParseJSON fills its id and trackVersion, and
/// ToString shows both.
/// </summary>
public class MessageJSON
{
	public string id;
	public int trackVersion;
	
	public override string ToString()
	{
		return "id = " + id + "; trackVersion = " + trackVersion;
	}
}
