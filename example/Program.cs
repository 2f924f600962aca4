// The host's part: registers the scenes, loads the splash and runs typed commands from stdin.
using System;

public static class Program {
	public static void Main() {
		Host.Boot();
		string line;
		while (!UnityEngine.Engine.quit && (line = Console.ReadLine()) != null) {
			Host.Run(line);
		}
	}
}
