// Part of the console game's stand-in: the JSON form of the phone's message bodies, for what it prints and what
// `send` reads. The bodies travel as BinaryFormatter objects, which carry fields, not properties, so a body of the
// script assembly (or of the engine and plug-in stand-ins) is written as its fields by name, private ones too and
// [NonSerialized] ones left out. Enums are written by name (a number is read too); strings, numbers, lists and
// dictionaries as System.Text.Json writes them.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ConsoleStandIn
{
    static class Json
    {
        public static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
            Converters = { new JsonStringEnumConverter(), new FieldsConverterFactory() },
        };

        public static string Write(object body)
        {
            if (body == null) return "null";
            try { return JsonSerializer.Serialize(body, body.GetType(), Options); }
            catch (Exception e) { return JsonSerializer.Serialize("unprintable: " + e.Message); }
        }

        public static object Read(string json, Type type)
        {
            return JsonSerializer.Deserialize(json, type, Options);
        }
    }

    // Takes the classes and structs that aren't the framework's own.
    sealed class FieldsConverterFactory : JsonConverterFactory
    {
        public override bool CanConvert(Type t)
        {
            return !t.IsPrimitive && !t.IsEnum && !t.IsArray && !t.IsInterface && !t.IsAbstract && !t.IsPointer
                && t != typeof(object) && !(t.Namespace ?? "").StartsWith("System") && !typeof(Delegate).IsAssignableFrom(t);
        }

        public override JsonConverter CreateConverter(Type t, JsonSerializerOptions options)
        {
            return (JsonConverter)Activator.CreateInstance(typeof(FieldsConverter<>).MakeGenericType(t));
        }
    }

    sealed class FieldsConverter<T> : JsonConverter<T>
    {
        static readonly List<FieldInfo> s_Fields = CollectFields();

        static List<FieldInfo> CollectFields()
        {
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type t = typeof(T); t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized) fields.Add(f);
            return fields;
        }

        public override T Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            if (reader.TokenType != JsonTokenType.StartObject) throw new JsonException("an object of " + typeof(T).Name + " is written {...}");
            // The parameterless constructor where there is one (it sets the field defaults), else a bare object, as
            // BinaryFormatter makes it.
            object o = typeof(T).IsValueType || typeof(T).GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(typeof(T), true)
                : RuntimeHelpers.GetUninitializedObject(typeof(T));
            while (reader.Read() && reader.TokenType != JsonTokenType.EndObject)
            {
                string name = reader.GetString();
                reader.Read();
                FieldInfo field = s_Fields.Find(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
                if (field == null) throw new JsonException(typeof(T).Name + " has no field " + name);
                field.SetValue(o, JsonSerializer.Deserialize(ref reader, field.FieldType, options));
            }
            return (T)o;
        }

        public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions options)
        {
            writer.WriteStartObject();
            foreach (FieldInfo f in s_Fields)
            {
                object v = f.GetValue(value);
                writer.WritePropertyName(f.Name);
                JsonSerializer.Serialize(writer, v, v == null ? f.FieldType : v.GetType(), options);
            }
            writer.WriteEndObject();
        }
    }
}
