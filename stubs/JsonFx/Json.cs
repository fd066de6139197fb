// Stand-in for JsonFx.Json (JsonFx library): JsonReader.Deserialize reads JSON into plain values
// (objects as Dictionary<string,object>, arrays as object[], numbers as int, long or double) or into a
// given type, filling its public fields and read/write properties by name and leaving the rest at
// their initial values; JsonWriter.Serialize writes objects the same way (enums by name, DateTime as
// an ISO-8601 string). Parsing and writing are done by System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace JsonFx.Json {
	public class JsonReader {
		static readonly JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
		static readonly CultureInfo inv = CultureInfo.InvariantCulture;

		public static object Deserialize(string value) {
			return Deserialize(value, null);
		}

		/// <summary>Empty input gives null, as JsonFx does; malformed input throws.</summary>
		public static object Deserialize(string value, Type type) {
			if (string.IsNullOrWhiteSpace(value)) return null;
			// Malformed text throws System.Text.Json's JsonException from this parse, while JsonFx
			// throws its own JsonDeserializationException, so a caller that catches only the
			// JsonFx exception type will not catch this one.
			using (JsonDocument doc = JsonDocument.Parse(value, options)) return Read(doc.RootElement, type);
		}

		static object Read(JsonElement e, Type type) {
			if (type == null || type == typeof(object)) return Untyped(e);
			Type under = Nullable.GetUnderlyingType(type);
			if (e.ValueKind == JsonValueKind.Null) return type.IsValueType && under == null ? Activator.CreateInstance(type) : null;
			if (under != null) type = under;
			if (type == typeof(string) && (e.ValueKind == JsonValueKind.Object || e.ValueKind == JsonValueKind.Array)) return e.GetRawText();
			if (type == typeof(float) && e.ValueKind == JsonValueKind.Number) return e.GetSingle();
			if (e.ValueKind == JsonValueKind.Object) return DictionaryTypes(type) != null ? ReadDictionary(e, type) : ReadObject(e, type);
			if (e.ValueKind == JsonValueKind.Array) return ReadArray(e, type);
			return Coerce(Untyped(e), type);
		}

		static object Untyped(JsonElement e) {
			switch (e.ValueKind) {
			case JsonValueKind.Object:
				Dictionary<string, object> d = new Dictionary<string, object>();
				foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = Untyped(p.Value);
				return d;
			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach (JsonElement item in e.EnumerateArray()) list.Add(Untyped(item));
				return list.ToArray();
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number:
				if (e.TryGetInt32(out int i)) return i;
				if (e.TryGetInt64(out long l)) return l;
				return e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
			}
		}

		/// <summary>A JSON value of another kind is converted leniently ("12" fills an int, 1 an enum).</summary>
		static object Coerce(object value, Type type) {
			if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(value)) return value;
			if (type.IsEnum) return value is string s ? Enum.Parse(type, s, true) : Enum.ToObject(type, Convert.ToInt64(value, inv));
			if (type == typeof(DateTime)) return DateTime.Parse(Convert.ToString(value, inv), inv, DateTimeStyles.RoundtripKind);
			if (type == typeof(Guid)) return new Guid(Convert.ToString(value, inv));
			if (value is string str && str.Length == 0 && type.IsValueType) return Activator.CreateInstance(type);
			return Convert.ChangeType(value, type, inv);
		}

		static object ReadObject(JsonElement e, Type type) {
			object obj = Activator.CreateInstance(type, true);
			Dictionary<string, MemberInfo> members = JsonWriter.Members(type);
			foreach (JsonProperty p in e.EnumerateObject()) {
				if (!members.TryGetValue(p.Name, out MemberInfo m)) continue;
				if (m is FieldInfo f) f.SetValue(obj, Read(p.Value, f.FieldType));
				else ((PropertyInfo)m).SetValue(obj, Read(p.Value, ((PropertyInfo)m).PropertyType));
			}
			return obj;
		}

		static Type[] DictionaryTypes(Type type) {
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IDictionary<,>)) return type.GetGenericArguments();
			foreach (Type i in type.GetInterfaces())
				if (i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IDictionary<,>)) return i.GetGenericArguments();
			return typeof(IDictionary).IsAssignableFrom(type) ? new Type[] { typeof(object), typeof(object) } : null;
		}

		static object ReadDictionary(JsonElement e, Type type) {
			Type[] kv = DictionaryTypes(type) ?? new Type[] { typeof(string), typeof(object) };
			if (kv[0] == typeof(object)) kv[0] = typeof(string);
			Type make = typeof(Dictionary<,>).MakeGenericType(kv);
			IDictionary d = (IDictionary)(type.IsInterface || type.IsAbstract ? Activator.CreateInstance(make) : Activator.CreateInstance(type, true));
			foreach (JsonProperty p in e.EnumerateObject()) d[Coerce(p.Name, kv[0])] = Read(p.Value, kv[1]);
			return d;
		}

		/// <summary>Into T[] (object[] for a non-generic collection type), else List&lt;T&gt; or the collection type named.</summary>
		static object ReadArray(JsonElement e, Type type) {
			Type elem = type.IsArray ? type.GetElementType() : typeof(object);
			foreach (Type i in type.IsInterface ? new Type[] { type } : type.GetInterfaces())
				if (!type.IsArray && i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>)) elem = i.GetGenericArguments()[0];
			List<object> items = new List<object>();
			foreach (JsonElement item in e.EnumerateArray()) items.Add(Read(item, elem));
			if (type.IsArray || type.IsAssignableFrom(typeof(object[]))) {
				Array a = Array.CreateInstance(elem, items.Count);
				for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
				return a;
			}
			Type listType = typeof(List<>).MakeGenericType(elem);
			IList list = (IList)(type.IsAssignableFrom(listType) ? Activator.CreateInstance(listType) : Activator.CreateInstance(type, true));
			foreach (object item in items) list.Add(item);
			return list;
		}
	}

	public class JsonWriter {
		static readonly CultureInfo inv = CultureInfo.InvariantCulture;

		public static string Serialize(object value) {
			using (MemoryStream ms = new MemoryStream()) {
				using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping })) Write(w, value);
				return Encoding.UTF8.GetString(ms.ToArray());
			}
		}

		/// <summary>The public instance fields (not readonly) and read/write properties, by name.</summary>
		internal static Dictionary<string, MemberInfo> Members(Type type) {
			Dictionary<string, MemberInfo> map = new Dictionary<string, MemberInfo>();
			foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
				if (!f.IsInitOnly) map.TryAdd(f.Name, f);
			foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
				if (p.GetGetMethod() != null && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0) map.TryAdd(p.Name, p);
			return map;
		}

		static void Write(Utf8JsonWriter w, object value) {
			switch (value) {
			case null: w.WriteNullValue(); return;
			case string s: w.WriteStringValue(s); return;
			case bool b: w.WriteBooleanValue(b); return;
			case char c: w.WriteStringValue(c.ToString()); return;
			case Enum en: w.WriteStringValue(en.ToString()); return;
			case DateTime dt: w.WriteStringValue(dt.ToString("o", inv)); return;
			case Guid g: w.WriteStringValue(g.ToString()); return;
			// JSON has no NaN or Infinity: they are written as strings, which read back into a float field.
			case float f: if (float.IsFinite(f)) w.WriteNumberValue(f); else w.WriteStringValue(f.ToString(inv)); return;
			case double d: if (double.IsFinite(d)) w.WriteNumberValue(d); else w.WriteStringValue(d.ToString(inv)); return;
			case decimal m: w.WriteNumberValue(m); return;
			case ulong ul: w.WriteNumberValue(ul); return;
			case IDictionary dict:
				w.WriteStartObject();
				foreach (DictionaryEntry de in dict) { w.WritePropertyName(Convert.ToString(de.Key, inv)); Write(w, de.Value); }
				w.WriteEndObject();
				return;
			case IEnumerable list:
				w.WriteStartArray();
				foreach (object item in list) Write(w, item);
				w.WriteEndArray();
				return;
			}
			if (value.GetType().IsPrimitive) { w.WriteNumberValue(Convert.ToInt64(value, inv)); return; }
			w.WriteStartObject();
			foreach (KeyValuePair<string, MemberInfo> m in Members(value.GetType())) {
				w.WritePropertyName(m.Key);
				Write(w, m.Value is FieldInfo f ? f.GetValue(value) : ((PropertyInfo)m.Value).GetValue(value));
			}
			w.WriteEndObject();
		}
	}
}
