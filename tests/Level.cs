using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Runs the example on typed commands, through the level it builds and the stand-in's frame loop.
static class Level
{
	// What each command printed, ending with its HUD line.
	public static string[] run (string commands)
	{
		var output = new StringWriter ();
		Console.SetOut (output);
		Screen.lockCursor = false;
		Application.hasQuit = false;
		Program.run (new StringReader (commands));
		return Regex.Split (output.ToString (), "(?<=HUD: [^\n]*\n)");
	}

	public static int count (string text, string part) => Regex.Matches (text, Regex.Escape (part)).Count;

	public static GameObject find (string name) => Engine.objects.FirstOrDefault (o => o.name == name);

	public static T script<T> (string name) where T : class => find (name).GetComponent<T> ();
}
