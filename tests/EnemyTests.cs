/*
 * Runs the level on typed commands and checks the enemies by what each command prints: sounds,
 * instantiations, logs and the HUD line that closes each entry of s.
 */
using UnityEngine;
using Xunit;
using static Level;

public class EnemyTests
{
	[Fact]
	public void theEnemySeesThePlayerWithinTwentyAndChasesToTenThenAttacks ()
	{
		// The first move leaves the player at z 4, 21 from the enemy at z 25; the second, at z 8,
		// brings it within twenty, and ten from the player is z 18.
		var s = run ("wait 1\nmove 0 4\nwait 1\nmove 0 4\nwait 3");
		Assert.DoesNotContain ("sound", s [0] + s [1] + s [2]);
		Assert.Contains ("sound sndSeePlayer", s [3]);
		Assert.Equal (1, count (string.Concat (s), "sndSeePlayer"));
		Assert.Contains ("sound sndAttack", s [4]);
		Assert.Contains ("Instantiate Muzzle flash(Clone) at (0.0, 1.0, 17.", s [4]);
		Assert.Contains ("log Enemy Hit Player", s [4]);
		Assert.Contains ("HEALTH: 90", s [4]);
		Assert.InRange (find ("Enemy").transform.position.z, 17.9f, 18);
		Assert.Equal (-1, find ("Enemy").transform.forward.z, 3);
	}

	[Fact]
	public void attacksComeFirstAfterPointEightThenEveryPointNineSeconds ()
	{
		// A wait of 0.75 is 45 frames and 0.1 is 6, so s[2] ends about 0.87 s after the move, and
		// s[4], 54 frames later, about 1.77 s.
		var s = run ("move 0 16\nwait 0.75\nwait 0.1\nwait 0.8\nwait 0.1");
		Assert.DoesNotContain ("Attack!", s [0] + s [1]);
		Assert.Contains ("HEALTH: 95", s [2]);
		Assert.DoesNotContain ("Attack!", s [3]);
		Assert.Contains ("HEALTH: 90", s [4]);
	}

	[Fact]
	public void anInvisiblePlayerIsNotSeen ()
	{
		var s = run ("key V\nmove 0 16\nwait 2");
		Assert.DoesNotContain ("sound", s [1] + s [2]);
		Assert.Contains ("HEALTH: 100", s [2]);
	}

	[Fact]
	public void shotDeadTheEnemyDropsAmmoOnceAndStopsSeeingAndAttacking ()
	{
		// The first click only captures the cursor; move 0 26 carries the player over the drop at
		// z 25.
		var s = run ("click\nclick\nkey C\nwait 1\nclick\nmove 0 26\nwait 1.5");
		Assert.Equal (1, count (s [1], "sound sndPain"));
		Assert.Equal (1, count (s [1], "sound sndDie"));
		Assert.Contains ("Instantiate Ammo drop(Clone) at (0.0, 1.0, 25.0)", s [1]);
		Assert.False (find ("Enemy").collider.enabled);
		Assert.DoesNotContain ("Hit Enemy", s [4]);
		Assert.Equal (1, count (string.Concat (s), "Instantiate Ammo drop"));
		Assert.Contains ("AMMO GET!", s [5]);
		Assert.DoesNotContain ("Attack!", s [5] + s [6]);
		Assert.DoesNotContain ("sndSeePlayer", string.Concat (s));
	}

	[Fact]
	public void debugKeysDriveTheEnemysAnimator ()
	{
		var s = run ("key H\nkey T\nkey K");
		Assert.Contains ("sound sndPain", s [0]);
		Assert.Contains ("sound sndAttack", s [1]);
		Assert.Contains ("sound sndDie", s [2]);
		Assert.Contains ("Instantiate Ammo drop", s [2]);
		// The second enemy's shot strikes the first one's root, whose child holds the script.
		s = run ("move 3 25\nkey T");
		Assert.Contains ("log Enemy Hit Enemy\nsound sndPain", s [1]);
	}

	[Fact]
	public void aMuzzleFlashRemovesItselfAfterSeventyFiveMilliseconds ()
	{
		var s = run ("click\nclick\nwait 0.05\nwait 0.05");
		Assert.Contains ("Instantiate Muzzle flash", s [1]);
		Assert.DoesNotContain ("Destroy", s [1] + s [2]);
		Assert.Contains ("Destroy Muzzle flash(Clone)", s [3]);
	}

	[Fact]
	public void aBulletHitPlaysItsSoundAndGoesWhenItEnds ()
	{
		// Facing +x, all eight pellets strike the wall; the 0.5 s placeholder clip has not ended
		// after the click and 0.4 s, but has after 0.2 s more.
		var s = run ("turn 90\nclick\nclick\nwait 0.4\nwait 0.2");
		Assert.Equal (8, count (s [2], "sound sndShotgun"));
		Assert.DoesNotContain ("Destroy Bullet", s [3]);
		Assert.Equal (8, count (s [4], "Destroy Bullet hit(Clone)"));
	}

	[Fact]
	public void aSpriteTurnsItsParentToFaceTheCameraAboutTheVerticalAxis ()
	{
		// The camera ends at (3, 1.6, 0) and the pickup is at (-3, 1, -3); the flat part of the
		// way between them, (6, 3), normalises to (0.894, 0.447).
		run ("move 3 0");
		var forward = find ("Health pickup").transform.forward;
		Assert.Equal (0.894f, forward.x, 3);
		Assert.Equal (0, forward.y, 3);
		Assert.Equal (0.447f, forward.z, 3);
	}

	[Fact]
	public void theWeaponCameraTakesTheMainCamerasFieldOfView ()
	{
		run ("fov 40");
		Assert.Equal (40, find ("Weapon camera").camera.fieldOfView);
	}
}
