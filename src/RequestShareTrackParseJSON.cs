/*
 * Reads the id and trackVersion of a share reply into a MessageJSON.
 */
using System.Text.Json;

public class RequestShareTrackParseJSON : ParseJSON
{
	protected override MessageJSON CreateMessage(JsonElement root)
	{
		MessageJSON message = new MessageJSON();
		message.id = GetString(root, FIELD_ID);
		// A missing or non-numeric version leaves trackVersion at 0.
		int.TryParse(GetString(root, "trackVersion"), out message.trackVersion);
		return message;
	}
}
