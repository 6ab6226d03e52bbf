// Stands in for JsonFx's JsonFx.Json.JsonWriter: hands the object on to System.Text.Json (public fields included).
using System.Text.Json;

namespace JsonFx.Json
{
	public class JsonWriter
	{
		public static string Serialize(object value)
		{
			return JsonSerializer.Serialize(value, value.GetType(), JsonSettings.Options);
		}
	}
}
