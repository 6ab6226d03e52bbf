// Stands in for JsonFx's JsonFx.Json.JsonReader: hands the text on to System.Text.Json (public fields included).
using System.Text.Json;

namespace JsonFx.Json
{
	public class JsonReader
	{
		public static T Deserialize<T>(string value)
		{
			return JsonSerializer.Deserialize<T>(value, JsonSettings.Options);
		}
	}
}
