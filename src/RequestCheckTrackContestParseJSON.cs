/// <summary>
/// Keeps the base parsing, so a reply with status OK gives a bare MessageJSON and any other reply
/// gives null.
/// </summary>
public class RequestCheckTrackContestParseJSON : ParseJSON
{
}
