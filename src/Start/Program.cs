using System;
using UnityEngine;

public static class Program {
	public static void Main(string[] args) {
		scr_cs_scene.Build();
		Host.Run(Console.In, Console.Out, !Console.IsInputRedirected);
	}
}
