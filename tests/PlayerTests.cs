/*
 * Runs the level on typed commands and checks the player's weapon, health, pickups, debug keys and
 * HUD by each command's printed output, from a start of 1 shell and 100 health.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Level;

public class PlayerTests
{
	[Fact]
	public void fireHitsTheEnemyOnceTheCursorIsCaptured ()
	{
		// The enemy at z 25 lies straight ahead, so all eight pellets of the second click hit it
		// and the single shell is spent.
		var s = run ("click\nclick");
		Assert.DoesNotContain ("sndShoot", s [0]);
		Assert.DoesNotContain ("error", s [0]);
		Assert.Contains ("Instantiate Muzzle flash", s [1]);
		Assert.Contains ("sound sndShoot", s [1]);
		Assert.Equal (8, count (s [1], "log Hit Enemy"));
		Assert.Contains ("AMMO: 0", s [1]);
		Assert.True (find ("Player").transform.position.z < -0.05f);
	}

	[Fact]
	public void pelletsThatHitTheWallLeaveBulletHits ()
	{
		// Turned to +x, the pellets meet the wall's near face at x 5.5.
		var s = run ("turn 90\nclick\nclick");
		Assert.Equal (8, count (s [2], "Instantiate Bullet hit(Clone) at (5.5,"));
		Assert.DoesNotContain ("Hit Enemy", s [2]);
	}

	[Fact]
	public void theWeaponRearmsAfterTheDelayAndOnlyOnceTheButtonIsReleased ()
	{
		// Key C makes 11 shells and the shots in s[2] and s[6] leave 9; the frames below hold the
		// button without a release, and ammo staying 9 shows none fired.
		var s = run ("key C\nclick\nclick\nwait 0.8\nclick\nwait 0.2\nclick");
		Assert.Equal (1, count (s [2] + s [3] + s [4], "sound sndShoot"));
		Assert.Contains ("sound sndShoot", s [6]);
		Input.down.Add (KeyCode.Mouse0);
		Input.held.Add (KeyCode.Mouse0);
		for (int i = 0; i < 70; i++) {
			Engine.Frame ();
			Input.down.Remove (KeyCode.Mouse0);
		}
		Input.down.Add (KeyCode.Mouse0);
		Engine.Frame ();
		Input.held.Clear ();
		Input.down.Clear ();
		Assert.Equal (9, script<PlayerWeaponScript> ("Weapon").getAmmoCount ());
	}

	[Fact]
	public void dryFireClicksOnlyWhileSilentAndAtMostEveryQuarterSecond ()
	{
		// The shot in s[1] spends the one shell; s[7] comes some 0.37 s after the dry click in
		// s[4], within its 0.5 s clip, and s[9] some 0.7 s after.
		var s = run ("click\nclick\nclick\nwait 1\nclick\nclick\nwait 0.3\nclick\nwait 0.3\nclick");
		Assert.DoesNotContain ("sndDeadMansClick", s [2]);
		Assert.Contains ("sound sndDeadMansClick", s [4]);
		Assert.DoesNotContain ("sndDeadMansClick", s [5] + s [6] + s [7]);
		Assert.Contains ("sound sndDeadMansClick", s [9]);
		Assert.Contains ("AMMO: 0", s [9]);
	}

	[Fact]
	public void reloadAddsAShellButNotSoonAfterAShotNorTwiceInAQuarterSecond ()
	{
		// s[3] comes some 1.13 s after the shot; s[5] inserts a shell, and s[6], two frames later,
		// is refused.
		var s = run ("click\nclick\nwait 1.1\nkey R\nwait 0.1\nkey R\nkey R");
		Assert.DoesNotContain ("sndInsertShell", s [3]);
		Assert.Contains ("AMMO: 0", s [3]);
		Assert.Contains ("sound sndInsertShell", s [5]);
		Assert.DoesNotContain ("sndInsertShell", s [6]);
		Assert.Contains ("AMMO: 1", s [6]);
	}

	[Fact]
	public void pickupsGiveAmmoAndHealthWithTheirOwnSounds ()
	{
		// The moves land the player exactly on each pickup; the ammo adds 10 to the starting 1,
		// and the health raises 100 to 150.
		var s = run ("move -3 3\nmove 0 -6");
		Assert.Contains ("sound sndAmmoGet", s [0]);
		Assert.Contains ("Destroy Ammo pickup", s [0]);
		Assert.Contains ("AMMO: 11 | HEALTH: 100 | AMMO GET!\\n |", s [0]);
		Assert.Contains ("sound sndHealthGet", s [1]);
		Assert.Contains ("Destroy Health pickup", s [1]);
		Assert.Contains ("AMMO: 11 | HEALTH: 150 | AMMO GET!\\nHEALTH GET!\\n |", s [1]);
	}

	[Fact]
	public void damageHurtsForASecondAndKillsAtZeroUnlessInvulnerable ()
	{
		// Key O costs 10 health: after the G toggles, the ten presses in s[6] to s[15] bring 90 to
		// 10 at s[13] and to zero at s[14].
		var s = run ("key O\nwait 0.95\nwait 0.1\nkey G\nkey O\nkey G\n" + string.Concat (Enumerable.Repeat ("key O\n", 10)) + "click 10 10");
		Assert.Contains ("sound sndPlayerHurt", s [0]);
		Assert.Contains ("HEALTH: 90 | hudTexAmmo@1 | hudTexHealth@1 | crosshairTex@1 | painTex@1", s [0]);
		Assert.Contains ("painTex@1", s [1]);
		Assert.DoesNotContain ("painTex@1", s [2]);
		Assert.Contains ("Invulnerable = True", s [3]);
		Assert.DoesNotContain ("sndPlayerHurt", s [4]);
		Assert.Contains ("HEALTH: 10", s [13]);
		Assert.Contains ("sound sndPlayerDeath", s [14]);
		Assert.DoesNotContain ("sndPlayerHurt", s [15]);
		Assert.DoesNotContain ("sndShoot", s [16]);
		Assert.False (script<SpriteRenderer> ("Weapon").enabled);
	}

	[Fact]
	public void restartAfterDeathLoadsTheLevelAgain ()
	{
		// Ten presses of O from 100 kill the player at s[9]; the bare centre click then hits
		// RESTART and the level is rebuilt.
		var s = run (string.Concat (Enumerable.Repeat ("key O\n", 10)) + "click");
		Assert.Contains ("HUD: gameOverTex@0.02 | [RESTART]", s [9]);
		Assert.Contains ("HUD: AMMO: 1 | HEALTH: 100 |", s [10]);
		Assert.True (script<SpriteRenderer> ("Weapon").enabled);
	}

	[Fact]
	public void debugKeysToggleVisibilityAndInvulnerabilityAndAddAmmo ()
	{
		var s = run ("key V\nkey G\nkey C");
		Assert.Contains ("Visible = False", s [0]);
		Assert.False (script<PlayerInteractionScript> ("Player").isVisibleToEnemies ());
		Assert.Contains ("Invulnerable = True", s [1]);
		Assert.Contains ("HUD: AMMO: 11 | HEALTH: 100 | Visible = False\\nInvulnerable = True\\nAmmo +10\\n |", s [2]);
	}

	[Fact]
	public void anInteractionShowsItsTextOnce ()
	{
		var s = run ("key E\ninteraction Door is locked\nkey E\nkey Space\ninteraction Hi\nkey Space");
		Assert.StartsWith ("HUD: AMMO: 1 | HEALTH: 100 | hudTexAmmo", s [0]);
		Assert.Contains ("HEALTH: 100 | Door is locked\\n | hudTexAmmo", s [2]);
		Assert.DoesNotContain ("locked\\nDoor", s [3]);
		Assert.Contains ("HEALTH: 100 | Door is locked\\nHi\\n | hudTexAmmo", s [5]);
	}

	[Fact]
	public void hudMessagesStackAndClearThreeSecondsAfterTheLastThenFade ()
	{
		// The second V in s[2] restarts the three seconds, so both messages survive s[3]; s[4]
		// ends about 3.2 s after it, and they are gone.
		var s = run ("key V\nwait 2.9\nkey V\nwait 2.9\nwait 0.3\nkey P");
		Assert.Contains ("HUD: AMMO: 1 | HEALTH: 100 | Visible = False\\nVisible = True\\n | hudTexAmmo@1 | hudTexHealth@1 | crosshairTex@1", s [3]);
		Assert.Contains ("HUD: AMMO: 1 | HEALTH: 100 | hudTexAmmo@1 | hudTexHealth@1 | crosshairTex@1\n", s [4]);
		Assert.Contains ("crosshairTex@1 | painTex@0.99", s [5]);
	}

	[Fact]
	public void escapeReleasesTheCursorAndQuits ()
	{
		var s = run ("click\nkey Escape\nkey V");
		Assert.Contains ("Application.Quit", s [1]);
		Assert.False (Screen.lockCursor);
		// Regex.Split leaves a last piece after the final HUD line, so this counts two HUD lines:
		// the quit stops the loop before key V.
		Assert.Equal (2, s.Length - 1);
	}
}
