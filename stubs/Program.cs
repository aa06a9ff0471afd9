// The host's part of the engine stand-in: seats the scenario's players, runs the script's Main()
// the way the game engine does, and prints what the script built.
using System;
using System.Xml.Linq;

public static class Program
{
	public static RMScript Run(string scenarioFile, int seed)
	{
		var script = new RMScript();
		script.SetSeed(seed);
		if (!string.IsNullOrEmpty(scenarioFile)) {
			foreach (var player in XDocument.Load(scenarioFile).Root.Elements("player")) {
				script.AddPlayer((int)player.Attribute("civ"), (bool?)player.Attribute("human") ?? false, (bool?)player.Attribute("spectator") ?? false, (int)player.Attribute("level"));
			}
		}
		script.SetVariable("scenarioFile", scenarioFile);
		script.Main();
		return script;
	}

	public static void Main(string[] args)
	{
		var script = Run(args.Length > 0 ? args[0] : "", args.Length > 1 ? int.Parse(args[1]) : 1);
		Console.WriteLine($"Status: {script.StatusText}");
		foreach (var line in script.InfoLines) {
			Console.WriteLine($"Info: {line}");
		}
		Console.WriteLine($"Terrain: {script.Terrain}");
		foreach (var placement in script.Placements) {
			Console.WriteLine($"Placed {placement}");
		}
		foreach (var trigger in script.Triggers) {
			Console.WriteLine($"Trigger {trigger}");
			foreach (var condition in trigger.Conditions) {
				Console.WriteLine($"    if {condition}");
			}
			foreach (var effect in trigger.Effects) {
				Console.WriteLine($"    do {effect}");
			}
		}
	}
}
