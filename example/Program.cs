using System;
using UnityEngine;

// The host's part: the menu scene first, then the engine loop, one line of typed input at a time.
static class Program
{
	static void Main()
	{
		Game.Start("MainMenu");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (!Game.Run(line))
			{
				Console.WriteLine("expected: STEPS, NAME=VALUE for an axis, NAME for a button, ...");
				continue;
			}
			GameObject player = GameObject.Find("Player");
			Console.WriteLine("step " + Game.steps + ", level " + Application.loadedLevelName + ", player " + (player == null ? "-" : player.transform.position.ToString()));
		}
	}
}
