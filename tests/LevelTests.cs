using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class LevelTests
{
	// Runs the example on the commands and returns what it printed.
	static string run (string commands)
	{
		var output = new StringWriter ();
		Console.SetOut (output);
		Screen.lockCursor = false;
		Application.hasQuit = false;
		Program.run (new StringReader (commands));
		return output.ToString ();
	}

	[Fact]
	public void firingAtTheEnemyThroughTheFrameLoopHitsIt ()
	{
		var output = run ("click\nclick\n");
		Assert.Contains ("sound sndShoot", output);
		Assert.Contains ("log Hit Enemy", output);
		Assert.Contains ("AMMO: 0", output.Split ('\n').Last (l => l.StartsWith ("HUD")));
	}
}
