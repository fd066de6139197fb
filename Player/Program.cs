// The start: builds scene 0 and runs the game, taking one command a line from a script file (if
// given) and then from standard input. See Host for the commands.
using System;
using System.IO;

static class Program {
	static int Main(string[] args) {
		Host.Start(Console.Out);
		foreach (string file in args) {
			foreach (string line in File.ReadAllLines(file)) {
				if (!Exec(line)) return 0;
			}
		}
		string input;
		while ((input = Console.ReadLine()) != null) {
			if (!Exec(input)) return 0;
		}
		return 0;
	}

	// A mistyped command is reported and the game goes on.
	static bool Exec(string line) {
		try { return Host.Exec(line); }
		catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException) {
			Console.WriteLine(e.Message);
			return true;
		}
	}
}
