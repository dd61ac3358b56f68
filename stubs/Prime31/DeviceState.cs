// Part of the Prime31 stand-ins: what a service's SDK keeps on the device (a sign-in, a token), as a
// JSON file in the device's folder (Application.persistentDataPath, which UNITY_DATA_DIR names).
using System;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Prime31
{
	internal static class DeviceState
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		static string path(string name) { return Path.Combine(Application.persistentDataPath, name + ".json"); }

		public static T load<T>(string name) where T : new()
		{
			return File.Exists(path(name)) ? JsonSerializer.Deserialize<T>(File.ReadAllText(path(name)), options) : new T();
		}

		// loads the state, lets edit change it, and keeps it
		public static void change<T>(string name, Action<T> edit) where T : new()
		{
			T state = load<T>(name);
			edit(state);
			File.WriteAllText(path(name), JsonSerializer.Serialize(state, options));
		}
	}
}
