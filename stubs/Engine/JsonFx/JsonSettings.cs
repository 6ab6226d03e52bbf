// Stands in for JsonFx's reading and writing rules: the System.Text.Json options JsonReader and JsonWriter share,
// with converters that write the Obscured types as their plain JSON values.
using System;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using CodeStage.AntiCheat.ObscuredTypes;

namespace JsonFx.Json
{
	static class JsonSettings
	{
		public static readonly JsonSerializerOptions Options = MakeOptions();

		static JsonSerializerOptions MakeOptions()
		{
			JsonSerializerOptions options = new JsonSerializerOptions();
			options.IncludeFields = true;
			// Text such as Korean names and quotes is written as it is, as JsonFx does.
			options.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
			// JsonFx reads numbers written as text and the float literals NaN/Infinity.
			options.NumberHandling = JsonNumberHandling.AllowReadingFromString | JsonNumberHandling.AllowNamedFloatingPointLiterals;
			options.Converters.Add(new ObscuredIntConverter());
			options.Converters.Add(new ObscuredLongConverter());
			return options;
		}
	}

	class ObscuredIntConverter : JsonConverter<ObscuredInt>
	{
		public override ObscuredInt Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
		{
			return JsonSerializer.Deserialize<int>(ref reader, options);
		}

		public override void Write(Utf8JsonWriter writer, ObscuredInt value, JsonSerializerOptions options)
		{
			writer.WriteNumberValue((int)value);
		}
	}

	class ObscuredLongConverter : JsonConverter<ObscuredLong>
	{
		public override ObscuredLong Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
		{
			return JsonSerializer.Deserialize<long>(ref reader, options);
		}

		public override void Write(Utf8JsonWriter writer, ObscuredLong value, JsonSerializerOptions options)
		{
			writer.WriteNumberValue((long)value);
		}
	}
}
