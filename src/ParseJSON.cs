using System;
using System.Text.Json;

public class ParseJSON
{
	public static string FIELD_HASH = "hash";
	public static string FIELD_IDENTIFIER = "identifier";
	public static string FIELD_ID = "id";
	public static string FIELD_GAME_NAME = "game";
	public static string FIELD_STATUS = "status";
	public static string STATUS_OK = "OK";
	
	/// <summary>
	/// Returns null for a reply that is not JSON, lacks a field this parser reads or has a status other than OK.
	/// </summary>
	public MessageJSON Parse(string text)
	{
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(text))
			{
				if (GetString(doc.RootElement, FIELD_STATUS) != STATUS_OK)
					return null;
				return CreateMessage(doc.RootElement);
			}
		}
		catch (Exception)
		{
			return null;
		}
	}
	
	protected virtual MessageJSON CreateMessage(JsonElement root)
	{
		return new MessageJSON();
	}
	
	// Numbers are read as their text, so "3" and 3 give the same string.
	protected static string GetString(JsonElement obj, string field)
	{
		JsonElement value;
		if (obj.ValueKind != JsonValueKind.Object || !obj.TryGetProperty(field, out value))
			return null;
		if (value.ValueKind == JsonValueKind.String)
			return value.GetString();
		return value.GetRawText();
	}
}
