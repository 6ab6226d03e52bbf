// Stands in for JsonFx's JsonFx.Json.JsonReader: hands the text on to System.Text.Json (public fields included).
using System.Text.Json;

namespace JsonFx.Json
{
	public class JsonReader
	{
		/// <summary>
		/// Empty text gives the default value, as JsonFx does, instead of an error.
		/// </summary>
		public static T Deserialize<T>(string value)
		{
			if (string.IsNullOrEmpty(value))
				return default(T);
			return JsonSerializer.Deserialize<T>(value, JsonSettings.Options);
		}
	}
}
