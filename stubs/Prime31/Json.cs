// Stand-in for Prime31's JSON helpers (Json, SimpleJson), reached by the game through
// `using Prime31;`: handed on to System.Text.Json, public fields included.
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Prime31
{
	public static class Json
	{
		internal static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, NumberHandling = JsonNumberHandling.AllowReadingFromString };

		public static string encode(object obj) { return JsonSerializer.Serialize(obj, options); }
		public static string jsonEncode(object obj) { return encode(obj); }
	}

	public static class SimpleJson
	{
		// the graph callbacks hand over either JSON text or an already parsed object
		public static T decodeObject<T>(object json)
		{
			return JsonSerializer.Deserialize<T>(json as string ?? Json.encode(json), Json.options);
		}
	}
}
