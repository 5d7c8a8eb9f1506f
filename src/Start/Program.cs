using System;
using UnityEngine;

public static class Program {
	public static void Main(string[] args) {
		scr_cs_scene.Build();
		// A fixed seed, for sessions that must play out the same each time.
		int seed;
		if (int.TryParse(Environment.GetEnvironmentVariable("GAME_SEED"), out seed)) {
			UnityEngine.Random.InitState(seed);
		}
		Host.Run(Console.In, Console.Out, !Console.IsInputRedirected);
	}
}
