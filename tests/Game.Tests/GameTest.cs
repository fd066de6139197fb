using System;
using System.IO;
using UnityEngine;

// Each test runs in a fresh temporary working directory (the game writes its save file there), with
// the engine cleared and the game's static save data dropped.
public abstract class GameTest : IDisposable {
	readonly string previous = Directory.GetCurrentDirectory();
	protected readonly string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	protected readonly StringWriter log = new StringWriter();

	protected GameTest() {
		Directory.CreateDirectory(dir);
		Directory.SetCurrentDirectory(dir);
		Engine.Reset();
		GlobalSetting._configData = null;
	}

	public void Dispose() {
		Engine.Reset();
		Directory.SetCurrentDirectory(previous);
		try { Directory.Delete(dir, true); } catch (IOException) { }
	}
}
