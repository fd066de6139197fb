using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

// Each test runs in a fresh temporary working directory (the game writes its save file there), with
// the engine cleared and the game's static state set back to what it was at the first start.
public abstract class GameTest : IDisposable {
	static Dictionary<FieldInfo, object> initial;
	static readonly MethodInfo clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
	readonly string previous = Directory.GetCurrentDirectory();
	protected readonly string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	protected readonly StringWriter log = new StringWriter();

	protected GameTest() {
		Directory.CreateDirectory(dir);
		Directory.SetCurrentDirectory(dir);
		Engine.Reset();
		if (initial == null) {
			initial = new Dictionary<FieldInfo, object>();
			foreach (Type t in typeof(GlobalSetting).Assembly.GetTypes()) {
				if (t.ContainsGenericParameters) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!f.IsLiteral && !f.IsInitOnly) initial[f] = f.GetValue(null);
				}
			}
		}
		foreach (KeyValuePair<FieldInfo, object> p in initial) p.Key.SetValue(null, Fresh(p.Value));
		Environment.SetEnvironmentVariable(FB.AccountFileVariable, null);
	}

	// A new player (save data with its daily history) playing in TRAINING mode.
	protected static ConfigData NewPlayerInTraining() {
		GlobalSetting._configData = new ConfigData();
		GlobalSetting.initDairlyHistory();
		GlobalSetting.CurrentGameMode = GlobalDefine.GameMode.TRAINING;
		return GlobalSetting._configData;
	}

	// A copy of a static's first value, so that what one test changes in it never reaches the next.
	static object Fresh(object value) {
		if (value == null || value is string || value.GetType().IsValueType || value is UnityEngine.Object || value is Delegate) return value;
		if (value is Array a) return a.Clone();
		if (value is ICollection c) return c.Count == 0 ? Activator.CreateInstance(value.GetType()) : value;
		return clone.Invoke(value, null);
	}

	public void Dispose() {
		Engine.Reset();
		Environment.SetEnvironmentVariable(FB.AccountFileVariable, null);
		Directory.SetCurrentDirectory(previous);
		try { Directory.Delete(dir, true); } catch (IOException) { }
	}
}
