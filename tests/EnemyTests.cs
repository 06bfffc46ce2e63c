/*
 * Drives the game through Play's commands and checks the results. It covers how enemies hurt, kill
 * or score on the frog, how the spawn rules turn level, mode, tutorial step and live count into a
 * probability, how the pool hands objects back, and how Matrix3x3 solves a 3x3 system. Every test
 * first calls Play.Start, which seeds a fresh prefs file and resets the GameManager statics it
 * names. The helpers place pooled objects at world points, wait in game time in 0.034 s steps, and
 * set levels directly through LevelManager.
 */
using System;
using System.Linq;
using FrozenFramework.ReusableObject;
using System3x3;
using UnityEngine;
using Xunit;
using TutorialState = Tutorial.TutorialState;
using Vector3 = UnityEngine.Vector3;

public class EnemyTests
{
	static Frog_Unity Frog => GameManager.Frog;

	static Vector3 FrogAt => GameManager.Frog.transform.position;

	static Vector3 PadAt => GameManager.Lilypad.transform.position;

	static ReusableObjectsFactory<ReusableObjectType> Pool => GameManager.ReusableObjectsFactory;

	/// <summary>
	/// True only while the frog moves down in the Normal state, which is the moment a landing on
	/// something below it can count as a jump onto it.
	/// </summary>
	static bool Falling => Frog._ySpeed < 0 && Frog.State == FrogStateType.Normal;

	static T Place<T>(ReusableObjectType type, Vector3 at) where T : Component, IReusableObject<ReusableObjectType>
	{
		// Play.Rise has already activated the object, so the position is set after activation, not
		// before.
		T o = Play.Rise<T>(type);
		o.transform.position = at;
		return o;
	}

	/// <summary>
	/// An alligator whose "Head" or "Body" is centred on the point, whichever way it faces.
	/// </summary>
	static Alligator_Unity Alligator(string part, Vector3 at)
	{
		Alligator_Unity alligator = Place<Alligator_Unity>(ReusableObjectType.Alligator, at);
		// Shifts the whole alligator by the gap between the point and the named child's world
		// position, read through the parent chain. For example, if the point is (0, 14, 0) and
		// "Body" sits at (30, 14, 0) after placing, the alligator moves by (-30, 0, 0).
		alligator.transform.position += at - alligator.transform.FindChild(part).position;
		return alligator;
	}

	static Pufferfish_Unity Surfaced(Vector3 at)
	{
		Pufferfish_Unity fish = Place<Pufferfish_Unity>(ReusableObjectType.Pufferfish, at);
		// Without Live a placed pufferfish stays in the Ignore state, as the pufferfish test
		// asserts.
		fish.Live();
		return fish;
	}

	static void WaitFor(Func<bool> done, float seconds = 10)
	{
		// The default of 10 s gives at most 300 steps of 0.034 s, about 10.2 s of game time. On
		// timeout it returns quietly, and the caller's next assertion reports the failure.
		for (int i = 0; i < seconds * 30 && !done(); i++)
		{
			Play.Do("wait 0.034");
		}
	}

	/// <summary>
	/// With the finger down where the pad was when it touched, the pad follows it to world (x, y).
	/// </summary>
	static void Drag(float x, float y)
	{
		// Screen x is world x plus 240 and y is unchanged, so world (-90, 45) becomes "move 150
		// 45". Rounding keeps a value like 89.6 from dropping to 89.
		Play.Do("move " + (int)Math.Round(x + 240) + " " + (int)Math.Round(y));
	}

	/// <summary>
	/// A Normal Touch run 0.5 s in: the frog is invincible and nothing has reached the middle yet.
	/// </summary>
	static void StartRun(params object[] seeds)
	{
		// Quiet skips the new-game prompt, and Run marks both tutorials played, so the Start
		// button opens a real run rather than a tutorial.
		Play.Start(Play.Quiet.Concat(seeds).ToArray());
		Play.Run();
		Play.Do("wait 0.5");
	}

	/// <summary>
	/// Once the start invincibility is over, clears the swamp: new enemies need 3.5 s to reach the frog.
	/// </summary>
	static void Calm()
	{
		WaitFor(() => Frog.State == FrogStateType.Normal);
		// Waiting for Normal first matters: deactivating earlier would leave the frog still
		// invincible when the test places its next enemy.
		Pool.DeactivateAll();
	}

	static void Step(TutorialState step, int tries, Action attempt)
	{
		for (int i = 0; i < tries && GameManager.Tutorial.State == step; i++)
		{
			attempt();
		}
		// Uses the enum order, so the step must advance by exactly one. The assertion fails if
		// every try left it unchanged or if it jumped further.
		Assert.Equal(step + 1, GameManager.Tutorial.State);
	}

	[Fact]
	public void AlligatorDiesWhenJumpedOnElseGrabsThePadAndBitesTheFrog()
	{
		StartRun();
		Calm();
		// The frog must be descending, or the alligator would count as hitting it rather than
		// being jumped on.
		WaitFor(() => Falling);
		// The body is centred 14 units above the pad, in the frog's way as it falls.
		Alligator_Unity jumped = Alligator("Body", PadAt + new Vector3(0, 14, 0));
		WaitFor(() => jumped.State == EnemyStateType.Dead, 2);
		// 25 points for the kill and 5 coins, both starting from zero in this fresh run.
		Assert.Equal(25, GameManager.Scores.Score);
		Assert.True(Play.Unlocked(AchievementType.Pitfaller));
		Assert.Equal(5, Play.Coins);

		// A head centred on the pad makes the alligator take the pad and pull the frog to it.
		Alligator_Unity grabber = Alligator("Head", PadAt);
		Play.Do("wait 0.1");
		Assert.Equal(FrogStateType.GoingToAlligator, Frog.State);
		// Precision 1 means both values are compared after rounding to one decimal place.
		Assert.Equal(grabber.transform.FindChild("Head").position.x, FrogAt.x, 1);
		Assert.False(GameManager.Lilypad.IsActive);
		// No lives are left because this run was seeded with no extra lives.
		Assert.Equal(0, GameManager.FrogLives);
		WaitFor(() => !grabber.IsActive, 3);
		Play.Do("wait 0.5");
		Assert.Contains("panel: GameOverPanel", Play.Screen);
		// Lets the Pitfaller notice land within this test.
		Play.AwaitNotices();
	}

	[Fact]
	public void PufferfishIsHarmlessUntilItSurfacesThenCostsALifeOrDiesToAnInvincibleFrog()
	{
		// Seeds a count of 2 for the extra-life item, which shows up as two lives at the later
		// assertion.
		StartRun(Constants.VirtualItemId(ItemType.OneMoreLive), 2);
		// Placed within the first 0.5 s, while the start invincibility lasts, so the frog kills
		// the surfaced fish.
		Pufferfish_Unity popped = Surfaced(FrogAt);
		Play.Do("wait 0.1");
		Assert.Equal(EnemyStateType.Dead, popped.State);
		Assert.Equal(100, GameManager.Scores.Score);
		Assert.True(Play.Unlocked(AchievementType.BalloonBoom));

		Calm();
		// Not surfaced, so it overlaps the frog harmlessly.
		Pufferfish_Unity swimming = Place<Pufferfish_Unity>(ReusableObjectType.Pufferfish, FrogAt);
		Play.Do("wait 0.1");
		Assert.Equal(EnemyStateType.Ignore, swimming.State);
		Assert.Equal(FrogStateType.Normal, Frog.State);
		Assert.Equal(2, GameManager.FrogLives);
		// Surfaced, and with invincibility over it costs one of the two lives.
		Surfaced(FrogAt);
		Play.Do("wait 0.1");
		Assert.Equal(FrogStateType.LostLife, Frog.State);
		Assert.Equal(1, GameManager.FrogLives);
		Play.AwaitNotices();
	}

	[Fact]
	public void SoccerBallScoresAThousandScaledByComboAndUnlocksSecretSoccer()
	{
		StartRun();
		// The bird gives 1 point and starts a combo of 1.
		Place<Bird_Unity>(ReusableObjectType.Bird, FrogAt);
		Play.Do("wait 0.034");
		Assert.Equal(1, GameManager.Scores.Score);
		Assert.Equal(1, GameManager.Scores.Combo);
		// Risen but not sent off: its flight would carry it away from where it is placed.
		var ball = (SoccerBall_Unity)Pool.RiseReusableObject(ReusableObjectType.SoccerBall);
		ball.transform.position = FrogAt;
		Play.Do("wait 0.034");
		// 1 from the bird plus 1100 from the ball, with the combo still at 1.
		Assert.Equal(1 + 1100, GameManager.Scores.Score);
		Assert.Equal(1, GameManager.Scores.Combo);
		Assert.True(Play.Unlocked(AchievementType.SecretSoccer));
		Assert.Equal(10, Play.Coins);
		Play.AwaitNotices();
	}

	[Fact]
	public void TutorialTeachesEachEnemyThenEndsInANormalRun()
	{
		// Without Play.Run the touch tutorial is not marked played, so Play then Start leads into
		// "Tutorial Touch".
		Play.Start(Play.Quiet);
		Play.Do("wait 0.5", "tap PlayButton", "tap StartButton", "wait 0.5");
		Assert.Contains("run: Tutorial Touch", Play.Screen);
		// Converts the pad's world position to screen as Drag does, but truncates instead of
		// rounding. The finger then stays down for the rest of the test.
		Play.Do("touch " + (int)(PadAt.x + 240) + " " + (int)PadAt.y);
		int spot = 0;
		Step(TutorialState.Spots, 4, () =>
		{
			// Spots go (-90, 45), (90, 12), (-90, 12), (90, 45). Each one is checked on screen
			// before the pad is dragged there.
			int x = spot % 2 == 0 ? -90 : 90, y = spot == 0 || spot == 3 ? 45 : 12;
			Assert.Contains("spot at (" + x + ", " + y + ")", Play.Screen);
			Drag(x, y);
			Play.Do("wait 0.1");
			spot++;
		});
		Step(TutorialState.Jaburus, 3, () =>
		{
			WaitFor(() => Falling);
			// Each bird put on the falling frog should count as one of the three kills this step
			// needs.
			Place<Bird_Unity>(ReusableObjectType.Bird, FrogAt);
			Play.Do("wait 0.1");
		});
		Assert.Contains(Strings.Get(StringsKeys.TutorialDesc02), Play.Screen);

		// A hawk flies an arc that placing can't hold: steer the frog down onto it.
		Eagle_Unity hawk = null;
		float lastX = 0;
		// 1800 tries bound the search; each try only re-aims the pad.
		Step(TutorialState.Hawks, 1800, () =>
		{
			if (hawk == null || !hawk.IsActive)
			{
				// A new hawk is risen whenever none is active or the last one was deactivated.
				hawk = Play.Rise<Eagle_Unity>(ReusableObjectType.Eagle);
				lastX = hawk.transform.position.x;
			}
			Vector3 at = hawk.transform.position;
			// Predicts x by adding 1.5 times the last horizontal step. For example, a hawk at 100
			// that was at 90 gives 115. above is how far the frog is over the hawk.
			float x = at.x + (at.x - lastX) * 1.5f, above = FrogAt.y - at.y;
			lastX = at.x;
			// Only when the frog is falling 10 to 40 units above the hawk is the pad put under the
			// predicted x. Otherwise it goes 120 units the other way from the sign of x (115
			// becomes -5), keeping the frog off the hawk until it can land. The pad sits 50 below
			// the hawk, clamped to 6..76.
			Drag(Falling && above > 10 && above < 40 ? x : x - 120 * Mathf.Sign(x), Mathf.Clamp(at.y - 50, 6, 76));
		});
		Step(TutorialState.Pufferfish, 30, () =>
		{
			// Waits out any lost-life state before the next fish, so each try meets a frog in the
			// Normal state.
			WaitFor(() => Frog.State != FrogStateType.LostLife);
			Surfaced(FrogAt);
			Play.Do("wait 0.1");
		});
		WaitFor(() => Frog.State == FrogStateType.Normal);
		// With the tutorial at the Alligator step, a head on the pad leaves the pad in place, as
		// the next assertion checks.
		Alligator("Head", PadAt);
		Play.Do("wait 0.1");
		Assert.True(GameManager.Lilypad.IsActive);
		Step(TutorialState.Alligator, 10, () =>
		{
			// Needs a descending frog, but unlike Falling it accepts any state other than
			// LostLife.
			WaitFor(() => Frog._ySpeed < 0 && Frog.State != FrogStateType.LostLife);
			Alligator("Body", PadAt + new Vector3(0, 14, 0));
			WaitFor(() => GameManager.Tutorial.State != TutorialState.Alligator, 3);
		});
		WaitFor(() => Frog.State == FrogStateType.Normal);
		// Once the Alligator step is done, a head on the pad ends the tutorial with the closing
		// popup.
		Alligator("Head", PadAt);
		WaitFor(() => GameManager.PopupScript.State == PopupScript.PopupState.Show);
		Assert.Contains("label TitleLabel: " + Strings.Get(StringsKeys.TutorialEndTitle), Play.Screen);
		// Releasing the finger and pressing OK continues straight into a Normal Touch run from
		// level 1.
		Play.Do("release", "tap OkButton", "wait 0.1");
		Assert.Contains("run: Normal Touch, level 1, score 0", Play.Screen);
	}

	/// <summary>
	/// Sets the level a run of the mode reaches after the seconds (passing it in Baby, which unlocks nothing).
	/// </summary>
	static void Level(GameModeType mode, float seconds)
	{
		// Reset runs under the real mode because the starting level depends on it: Hard starts at
		// 10, Normal at 1.
		GameManager.GameModeType = mode;
		GameManager.LevelManager.Reset();
		// The time is passed in Baby so passing levels unlocks no achievement. The real mode is
		// then restored for the spawn rules to read.
		GameManager.GameModeType = GameModeType.Baby;
		GameManager.LevelManager.Update(seconds);
		GameManager.GameModeType = mode;
	}

	static float Chance(ISpawnProbability spawn, ReusableObjectType type, int live)
	{
		// Clears the pool first, so exactly `live` objects of the type are active when the
		// probability is computed.
		Pool.DeactivateAll();
		for (int i = 0; i < live; i++)
		{
			Play.Rise<IReusableObject<ReusableObjectType>>(type);
		}
		return spawn.CalculateSpawnProbability();
	}

	[Fact]
	public void BirdsBugsPufferfishAndHawksSpawnByLevel()
	{
		Play.Start(Play.Quiet);
		LevelManager levels = GameManager.LevelManager;
		var birds = new BirdSpawn(levels);
		var bugs = new BugSpawn(levels);
		var fish = new PufferfishSpawn(levels);
		var hawks = new EagleSpawn(levels);

		Level(GameModeType.Normal, 0);
		Assert.Equal(1, levels.CurrentLevel);
		// At level 1 birds always spawn while none is live, rarely with one, and never with two.
		Assert.Equal(1f, Chance(birds, ReusableObjectType.Bird, 0));
		Assert.Equal(0.03f, Chance(birds, ReusableObjectType.Bird, 1), 5);
		Assert.Equal(0f, Chance(birds, ReusableObjectType.Bird, 2));
		Assert.Equal(0.008f, Chance(bugs, ReusableObjectType.Bug, 0), 5);
		Assert.Equal(0f, Chance(bugs, ReusableObjectType.Bug, 1));
		Assert.Equal(0.02f, Chance(fish, ReusableObjectType.Pufferfish, 0), 5);
		Assert.Equal(0f, Chance(fish, ReusableObjectType.Pufferfish, 1));
		Assert.Equal(0f, Chance(hawks, ReusableObjectType.Eagle, 0));

		Level(GameModeType.Hard, 0);
		// Hard starts at level 10 with no time passed, and each cap below sits one live object
		// higher than at level 1.
		Assert.Equal(10, levels.CurrentLevel);
		Assert.Equal(1f, Chance(birds, ReusableObjectType.Bird, 1));
		Assert.Equal(0.045f, Chance(birds, ReusableObjectType.Bird, 2), 5);
		Assert.Equal(0f, Chance(birds, ReusableObjectType.Bird, 3));
		Assert.Equal(0.008f, Chance(bugs, ReusableObjectType.Bug, 1), 5);
		Assert.Equal(0f, Chance(bugs, ReusableObjectType.Bug, 2));
		Assert.Equal(0.025f, Chance(fish, ReusableObjectType.Pufferfish, 1), 5);
		Assert.Equal(0f, Chance(fish, ReusableObjectType.Pufferfish, 2));
		Assert.Equal(0.0105f, Chance(hawks, ReusableObjectType.Eagle, 0), 5);
		Assert.Equal(0f, Chance(hawks, ReusableObjectType.Eagle, 1));

		Level(GameModeType.Hard, 200);
		// 200 s of Hard reaches level 30, where birds and hawks allow one more live object again.
		Assert.Equal(30, levels.CurrentLevel);
		Assert.Equal(1f, Chance(birds, ReusableObjectType.Bird, 3));
		Assert.Equal(0.08f, Chance(birds, ReusableObjectType.Bird, 4), 5);
		Assert.Equal(0.08f, Chance(hawks, ReusableObjectType.Eagle, 1), 5);
		Assert.Equal(0.0175f, Chance(hawks, ReusableObjectType.Eagle, 2), 5);
	}

	[Fact]
	public void AlligatorsHourglassesAndTheSoccerBallSpawnByModeTimeWarpAndOnceARun()
	{
		// Seeds a count of 2 for the more-hourglass item.
		Play.Start(Play.Quiet.Concat(new object[] { Constants.VirtualItemId(ItemType.MoreHourglassProbability), 2 }).ToArray());
		LevelManager levels = GameManager.LevelManager;
		var alligators = new AlligatorSpawn(levels);
		var hourglasses = new HourglassSpawn(levels);
		var ball = new SoccerBallSpawn();

		Level(GameModeType.Normal, 89);
		// Normal gives no alligators, even late in a run.
		Assert.Equal(0f, Chance(alligators, ReusableObjectType.Alligator, 0));
		Level(GameModeType.Hard, 0);
		Assert.Equal(0.006f, Chance(alligators, ReusableObjectType.Alligator, 0), 5);
		Assert.Equal(0f, Chance(alligators, ReusableObjectType.Alligator, 1));
		Level(GameModeType.Hard, 200);
		Assert.Equal(0.006f, Chance(alligators, ReusableObjectType.Alligator, 1), 5);
		Assert.Equal(0f, Chance(alligators, ReusableObjectType.Alligator, 2));
		Level(GameModeType.Baby, 300);
		// Baby gives no alligators either.
		Assert.Equal(0f, Chance(alligators, ReusableObjectType.Alligator, 0));

		// Still in Baby at the level reached after 300 s: at most one hourglass, at 0.0015.
		Assert.Equal(0.0015f, Chance(hourglasses, ReusableObjectType.Hourglass, 0), 5);
		Assert.Equal(0f, Chance(hourglasses, ReusableObjectType.Hourglass, 1));
		GameManager.TimeWarp.Freeze();
		GameManager.TimeWarp.Update(0.5f);
		// While time is frozen no hourglass spawns.
		Assert.Equal(0f, Chance(hourglasses, ReusableObjectType.Hourglass, 0));

		// The ball spawns only in Normal from 30 s on, and only until one has been shown.
		GameManager.ShowedSoccerBall = false;
		Level(GameModeType.Baby, 30);
		Assert.Equal(0f, Chance(ball, ReusableObjectType.SoccerBall, 0));
		Level(GameModeType.Normal, 29);
		Assert.Equal(0f, Chance(ball, ReusableObjectType.SoccerBall, 0));
		Level(GameModeType.Normal, 30);
		Assert.Equal(0.0003f, Chance(ball, ReusableObjectType.SoccerBall, 0), 5);
		Play.Rise<SoccerBall_Unity>(ReusableObjectType.SoccerBall).Deactivate();
		// One ball risen and deactivated is enough, even with none live now.
		Assert.Equal(0f, Chance(ball, ReusableObjectType.SoccerBall, 0));
	}

	[Fact]
	public void TutorialStepsLetInOnlyTheirEnemies()
	{
		Play.Start(Play.Quiet);
		GameManager.GameModeType = GameModeType.Tutorial;
		GameManager.Tutorial.Reset();
		LevelManager levels = GameManager.LevelManager;
		levels.Reset();
		var birds = new BirdSpawn(levels);
		var hawks = new EagleSpawn(levels);
		var fish = new PufferfishSpawn(levels);
		var bugs = new BugSpawn(levels);
		var alligators = new AlligatorSpawn(levels);

		// At the first step, Spots, no enemy spawns.
		Assert.Equal(0f, Chance(birds, ReusableObjectType.Bird, 0));
		Assert.Equal(0f, Chance(hawks, ReusableObjectType.Eagle, 0));
		Assert.Equal(0f, Chance(fish, ReusableObjectType.Pufferfish, 0));
		Assert.Equal(0f, Chance(alligators, ReusableObjectType.Alligator, 0));
		for (int i = 0; i < 4; i++)
		{
			GameManager.Tutorial.AddSpot();
		}
		// After four spots, birds are let in up to some cap below two live, and hawks stay out.
		Assert.Equal(1f, Chance(birds, ReusableObjectType.Bird, 0));
		Assert.Equal(0f, Chance(birds, ReusableObjectType.Bird, 2));
		Assert.Equal(0f, Chance(hawks, ReusableObjectType.Eagle, 0));
		for (int i = 0; i < 3; i++)
		{
			GameManager.Tutorial.AddJaburuKill();
		}
		// After three bird kills, only hawks come, one at a time, at 0.9.
		Assert.Equal(0.9f, Chance(hawks, ReusableObjectType.Eagle, 0), 5);
		Assert.Equal(0f, Chance(hawks, ReusableObjectType.Eagle, 1));
		Assert.Equal(0f, Chance(birds, ReusableObjectType.Bird, 0));
		GameManager.Tutorial.AddHawkKill();
		// After a hawk kill, up to seven pufferfish and two bugs may be live together, while
		// alligators stay out.
		Assert.Equal(0.9f, Chance(fish, ReusableObjectType.Pufferfish, 7), 5);
		Assert.Equal(0f, Chance(fish, ReusableObjectType.Pufferfish, 8));
		Assert.Equal(1f, Chance(bugs, ReusableObjectType.Bug, 2));
		Assert.Equal(0f, Chance(bugs, ReusableObjectType.Bug, 3));
		Assert.Equal(0f, Chance(alligators, ReusableObjectType.Alligator, 0));
		GameManager.Tutorial.AddPufferfishKill();
		// After a pufferfish kill, fish stop and a single alligator is let in. It stays let in
		// after an alligator kill.
		Assert.Equal(0.9f, Chance(alligators, ReusableObjectType.Alligator, 0), 5);
		Assert.Equal(0f, Chance(alligators, ReusableObjectType.Alligator, 1));
		Assert.Equal(0f, Chance(fish, ReusableObjectType.Pufferfish, 0));
		GameManager.Tutorial.AddAlligatorKill();
		Assert.Equal(0.9f, Chance(alligators, ReusableObjectType.Alligator, 0), 5);
	}

	[Fact]
	public void PoolHandsBackDownedObjectsMakesNewOnlyWhenNoneIsFreeAndIgnoresStrayDowns()
	{
		Play.Start(Play.Quiet);
		var first = Play.Rise<Bird_Unity>(ReusableObjectType.Bird);
		var second = Play.Rise<Bird_Unity>(ReusableObjectType.Bird);
		Assert.NotSame(first, second);
		Assert.Equal(2, Pool.GetLiveNumberOfObjects(ReusableObjectType.Bird));
		first.Deactivate();
		// A second Deactivate on an object already down must not lower the count again.
		first.Deactivate();
		Assert.Equal(1, Pool.GetLiveNumberOfObjects(ReusableObjectType.Bird));
		// A free object of the type is handed back before a new one is made.
		Assert.Same(first, Play.Rise<Bird_Unity>(ReusableObjectType.Bird));
		var third = Play.Rise<Bird_Unity>(ReusableObjectType.Bird);
		Assert.NotSame(first, third);
		Assert.NotSame(second, third);
		Assert.Equal(3, Pool.GetLiveNumberOfObjects(ReusableObjectType.Bird));
		var hawk = Play.Rise<Eagle_Unity>(ReusableObjectType.Eagle);
		Assert.Equal(1, Pool.GetLiveNumberOfObjects(ReusableObjectType.Eagle));

		Pool.DeactivateAll();
		Assert.Equal(0, Pool.GetLiveNumberOfObjects(ReusableObjectType.Bird));
		Assert.Equal(0, Pool.GetLiveNumberOfObjects(ReusableObjectType.Eagle));
		Assert.False(first.IsActive || second.IsActive || third.IsActive || hawk.IsActive);
		// The hawk comes back from its own type's free objects after DeactivateAll.
		Assert.Same(hawk, Play.Rise<Eagle_Unity>(ReusableObjectType.Eagle));
	}

	static System3x3.Vector3 Solve(double[] rows, System3x3.Vector3 b)
	{
		var m = new Matrix3x3();
		for (int i = 0; i < 9; i++)
		{
			// Fills the matrix row by row from the flat array, so index 5 goes to m[1, 2].
			m[i / 3, i % 3] = rows[i];
		}
		Matrix3x3.SolveEquations(out System3x3.Vector3 x, m, b);
		// Checks that solving leaves the matrix unchanged.
		Assert.Equal(rows, Enumerable.Range(0, 9).Select(i => m[i / 3, i % 3]));
		return x;
	}

	[Fact]
	public void SolverFindsTheParabolaThroughThreePointsSwappingRowsForAZeroPivot()
	{
		// The first row starts with 0, so the solver has to swap rows. The solution (1, -2, 3)
		// gives 0-4+3=-1, 1-2+3=2 and 4-4+3=3.
		System3x3.Vector3 x = Solve(new double[] { 0, 2, 1, 1, 1, 1, 4, 2, 1 }, new System3x3.Vector3(-1, 2, 3));
		Assert.Equal(1, x.x, 9);
		Assert.Equal(-2, x.y, 9);
		Assert.Equal(3, x.z, 9);

		double[] px = { -288, 50, 288 }, py = { 100, 250, 150 };
		// Each row is (p², p, 1), so the solution holds the coefficients of y = a·x² + b·x + c
		// through the three points. The loop checks each point to 6 places.
		System3x3.Vector3 c = Solve(px.SelectMany(p => new[] { p * p, p, 1 }).ToArray(), new System3x3.Vector3(py[0], py[1], py[2]));
		for (int i = 0; i < 3; i++)
		{
			Assert.Equal(py[i], c[0] * px[i] * px[i] + c[1] * px[i] + c[2], 6);
		}
	}
}
