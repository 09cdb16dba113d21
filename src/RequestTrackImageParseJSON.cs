/// <summary>
/// Uses the base parsing unchanged: null unless the status is OK.
/// </summary>
public class RequestTrackImageParseJSON : ParseJSON
{
}
