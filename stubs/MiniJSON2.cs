// Stand-in for the MiniJSON2 library: the same two calls, with the work handed to System.Text.Json.
// Objects come back as Dictionary<string, object>, arrays as List<object>, numbers as long or double.
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON2
{
	public static class Json
	{
		public static string Serialize(object iObject)
		{
			return JsonSerializer.Serialize(iObject);
		}

		/// <summary>Null when the text is not JSON.</summary>
		public static object Deserialize(string iJson)
		{
			if (iJson == null)
			{
				return null;
			}
			try
			{
				using (JsonDocument document = JsonDocument.Parse(iJson))
				{
					return Convert(document.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		private static object Convert(JsonElement iElement)
		{
			switch (iElement.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JsonProperty property in iElement.EnumerateObject())
					{
						dict[property.Name] = Convert(property.Value);
					}
					return dict;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in iElement.EnumerateArray())
					{
						list.Add(Convert(item));
					}
					return list;
				case JsonValueKind.String:
					return iElement.GetString();
				case JsonValueKind.Number:
					long whole;
					return iElement.TryGetInt64(out whole) ? (object)whole : iElement.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}
	}
}
