// Stand-in for fastJSON's JSON: parses text into the JsonData model.
using System.Text.Json;

namespace fastJSON
{
	public static class JSON
	{
		public static JsonData Parse(string json)
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
				return JsonDataConverter.ToValue(doc.RootElement) as JsonData;
		}
	}
}
