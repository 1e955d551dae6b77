// Stand-in for the MiniJSON decoder: objects become Hashtables, arrays ArrayLists, numbers doubles;
// the parsing is System.Text.Json's. Text that is not JSON gives null.
using System.Collections;
using System.Text.Json;

public class MiniJSON
{
	public static object jsonDecode(string pJson)
	{
		try
		{
			using (JsonDocument document = JsonDocument.Parse(pJson))
			{
				return Decode(document.RootElement);
			}
		}
		catch (JsonException)
		{
			return null;
		}
	}

	private static object Decode(JsonElement pElement)
	{
		switch (pElement.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty property in pElement.EnumerateObject())
				{
					table[property.Name] = Decode(property.Value);
				}
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in pElement.EnumerateArray())
				{
					list.Add(Decode(item));
				}
				return list;
			case JsonValueKind.String:
				return pElement.GetString();
			case JsonValueKind.Number:
				return pElement.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}
}
