/*
 * Stands in for the anti-cheat plug-in's ObscuredInt (CodeStage.AntiCheat.ObscuredTypes): an int kept
 * in memory XOR-ed with a random key, turned to and from int implicitly. In the data files it is a
 * plain JSON number.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [JsonConverter(typeof(ObscuredIntJsonConverter))]
    public struct ObscuredInt
    {
        int key;
        int hiddenValue;

        ObscuredInt(int value)
        {
            key = Random.Shared.Next();
            hiddenValue = value ^ key;
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value.hiddenValue ^ value.key;
        }
    }

    /// <summary>
    /// Reads and writes an ObscuredInt as the number it holds.
    /// </summary>
    public class ObscuredIntJsonConverter : JsonConverter<ObscuredInt>
    {
        public override ObscuredInt Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            return reader.GetInt32();
        }

        public override void Write(Utf8JsonWriter writer, ObscuredInt value, JsonSerializerOptions options)
        {
            writer.WriteNumberValue((int)value);
        }
    }
}
