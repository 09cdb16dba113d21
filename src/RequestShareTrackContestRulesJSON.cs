/// <summary>
/// Adds nothing to ParseJSON; a reply with status OK yields an empty MessageJSON.
/// </summary>
public class RequestShareTrackContestRulesJSON : ParseJSON
{
}
