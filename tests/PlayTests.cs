/*
 * Checks play in a stage. Most tests drive separate game runs from Playing, which starts stage 1
 * on a first launch and taps to begin, and read positions and the camera from state blocks. The
 * last three build warps and player managers in this process and step the engine by hand. Position
 * takes the two numbers after pos on the named player's line, parsed with the invariant culture.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class PlayTests
	{
		/// <summary>
		/// First launch: stage 1 at once; its clear leads to stage 2 with the loading screen.
		/// </summary>
		static readonly string[] ToStageTwo = { "click Top Top.OnStart", "wait 2", "tap", "touch Goal", "wait 2", "click Canvas Clear.OnNextStage" };

		static readonly string[] Playing = { "click Top Top.OnStart", "wait 2", "tap" };

		static float[] Position(string state, string player = "Player0")
		{
			Match m = Regex.Match(state, player + @" active \w+ pos (\S+) (\S+)");
			return new[] { float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture) };
		}

		static float CameraX(string state)
		{
			return float.Parse(Regex.Match(state, @"camera x (\S+)").Groups[1].Value, CultureInfo.InvariantCulture);
		}

		[Fact]
		public void AStagePlaysFromItsLoadingScreenToGameOver()
		{
			// States by order: 0 and 1 on the loading screen, 2 after its tap, 3 after a
			// two-second hold, 4 after a warp, 5 and 6 around the Hold popup, 7 after death.
			string[] run = Host.Run(Host.NewDataDir(), ToStageTwo.Concat(new[] {
				"wait 2", "state", "wait 4", "state", "click Loading Loading.OnTap", "wait 2", "state",
				"tap", "hold 2", "state", "touch Warp", "wait 3", "state", "touch Bane",
				"touch Tutorial", "tap", "state", "wait 1", "tap", "state", "touch Dead", "wait 1.5", "state" }).ToArray());
			string[] states = run.Where(b => b.StartsWith("state")).ToArray();

			Assert.Contains("status Loading", states[0]);
			// Two seconds in, the slider is still below 1 and Go is off; four seconds later it is
			// full and Go is on.
			Assert.Contains("loading True slider 0.", states[0]);
			Assert.Contains("go False text 準備中", states[0]);
			Assert.Contains("slider 1.00 go True text 準備完了", states[1]);
			Assert.Contains("[sound] play Game", run.Last("click Loading"));
			// GameStart plays in the block after the loading tap, the wait 2 that follows it.
			Assert.Contains("[sound] play GameStart", run[run.ToList().IndexOf(run.Last("click Loading")) + 1]);
			Assert.Contains("status Wait", states[2]);
			Assert.Contains("loading False", states[2]);

			float[] moved = Position(states[3]);
			Assert.Contains("status Game", states[3]);
			// The hold moved Player0 right of x -2 and above y 0, and the camera is past x 0.
			Assert.True(moved[0] > -2.0f && moved[1] > 0.0f, states[3]);
			Assert.True(CameraX(states[3]) > 0.0f);

			float[] warped = Position(states[4]);
			Assert.True(warped[0] >= 20.0f, states[4]);
			// The warp also set a respawn point.
			Assert.Contains("respawn True", states[4]);
			Assert.Contains("[sound] play Bane", run.Last("touch Bane"));

			// Touching Tutorial and tapping opens Hold with time stopped; a second later a tap
			// closes it and time runs again.
			Assert.Contains("popups Hold", states[5]);
			Assert.Contains("timescale 0", states[5]);
			Assert.Contains("popups \n", states[6]);
			Assert.Contains("timescale 1", states[6]);

			Assert.Contains("[sound] play Die", run.Last("touch Dead"));
			Assert.Contains("Player0 active False", states[7]);
			Assert.Contains("popups GameOver", states[7]);
			Assert.Contains("effects 0", states[7]);
		}

		[Fact]
		public void APlayerLeftBehindByTheCameraDies()
		{
			// Without a hold the player is still alive at 5 seconds, but is dead with GameOver by
			// 9.
			string[] run = Host.Run(Host.NewDataDir(), Playing.Concat(new[] { "wait 5", "state", "wait 4", "state" }).ToArray());

			Assert.Contains("Player0 active True", run[5]);
			Assert.Contains("Player0 active False", run.Last("state"));
			Assert.Contains("popups GameOver", run.Last("state"));
		}

		[Fact]
		public void OnlyAMovingGimmickCrushesThePlayer()
		{
			// Two hits against Bg and Blocks leave the player alive, while the same hit with a
			// Dossun kills it and plays Die.
			string[] run = Host.Run(Host.NewDataDir(), Playing.Concat(new[] {
				"hit Bg 0 1 Block 0 -1", "hit Block 1 0 Block -1 0", "state", "hit Bg 0 1 Dossun 0 -1", "wait 1", "state" }).ToArray());

			Assert.Contains("Player0 active True", run[6]);
			Assert.Contains("[sound] play Die", run.Last("hit Bg 0 1 Dossun"));
			Assert.Contains("Player0 active False", run.Last("state"));
		}

		[Fact]
		public void SuctionPullsItsBodyWithGravityOffUntilThePlayerLeaves()
		{
			// A block leaving the trigger does not end the pull; only the player does.
			string[] run = Host.Run(Host.NewDataDir(), Playing.Concat(new[] { "touch Suction", "hit Block 0 1", "click Suction Suction.OnTriggerExit2D Block",
				"wait 0.5", "state", "leave Suction", "wait 0.5", "state" }).ToArray());

			// Half a second after the block's exit, SuctionBody has been pulled to about x 11 and
			// still has gravity 0.
			Assert.Contains("body SuctionBody pos 11.", run[8]);
			Assert.Contains("gravity 0", run[8]);
			Assert.Contains("gravity 1", run.Last("state"));
		}

		[Fact]
		public void APlayerThatLeavesTheExitBeforeTheLaunchMovesAgain()
		{
			// Half a second after touching Warp, Player0 sits exactly at the exit (20, 4); after
			// leaving it and holding, it has moved up and right past it.
			string[] run = Host.Run(Host.NewDataDir(), Playing.Concat(new[] { "touch Warp", "wait 0.6", "state", "leave Warp", "hold 1", "state" }).ToArray());

			Assert.Equal(new[] { 20.0f, 4.0f }, Position(run[6]));
			float[] moved = Position(run.Last("state"));
			Assert.True(moved[0] > 20.5f && moved[1] > 4.5f, run.Last("state"));
		}

		[Fact]
		public void ClonesAppearBehindOrLevelWithThePointAndSizeStaysInRange()
		{
			// Three SizeUp calls then three SizeDown calls stop at 2 and at 0, and Clone 2 at 3,1
			// adds Player1 and Player2.
			string[] run = Host.Run(Host.NewDataDir(), Playing.Concat(new[] {
				"click Manager PlayerManager.SizeUp", "click Manager PlayerManager.SizeUp", "click Manager PlayerManager.SizeUp",
				"click Manager PlayerManager.Clone 2 3,1 Player0", "state",
				"click Manager PlayerManager.SizeDown", "click Manager PlayerManager.SizeDown", "click Manager PlayerManager.SizeDown", "state" }).ToArray());
			string cloned = run[8];

			Assert.Contains("size 2", cloned);
			foreach(string player in new[] { "Player1", "Player2" })
			{
				float[] pos = Position(cloned, player);
				// Each clone lies up to 0.95 behind x 3 and never ahead of it, and within 0.95
				// above or below y 1.
				Assert.InRange(pos[0], 3.0f - 0.95f, 3.0f);
				Assert.InRange(pos[1], 1.0f - 0.95f, 1.0f + 0.95f);
			}
			Assert.Contains("size 0", run.Last("state"));
		}

		[Fact]
		public void WarpsPairByNumberAndQueueAtTheExit()
		{
			WarpManager manager = new GameObject("Manager").AddComponent<WarpManager>();
			GimmickWarp a = Warp(1);
			GimmickWarp b = Warp(1);
			GimmickWarp lone = Warp(2);
			Engine.Step();
			try
			{
				// Warps with the same No pair with each other; a warp with no partner is its own
				// pair.
				Assert.Same(b, manager.GetPair(a));
				Assert.Same(a, manager.GetPair(b));
				Assert.Same(lone, manager.GetPair(lone));
				// Calls in quick succession on the same exit return 0, then 0.1, then 0.2,
				// compared to three decimals; after one second of engine time the interval is 0
				// again.
				Assert.Equal(0.0f, manager.GetInterval(b));
				Assert.Equal(0.1f, manager.GetInterval(b), 3);
				Assert.Equal(0.2f, manager.GetInterval(b), 3);
				Engine.Run(1.0f);
				Assert.Equal(0.0f, manager.GetInterval(b));
			}
			finally
			{
				// Every object made here is destroyed, since this test runs in the test process
				// itself.
				foreach(Component c in new Component[] { manager, a, b, lone })
				{
					UnityEngine.Object.DestroyImmediate(c.gameObject);
				}
			}
		}

		static GimmickWarp Warp(int no)
		{
			GimmickWarp warp = new GameObject("Warp").AddComponent<GimmickWarp>();
			warp.No = no;
			return warp;
		}

		[Fact]
		public void TheFurthestCheckpointIsKeptForTheRespawn()
		{
			PlayerManager first = new GameObject("Manager").AddComponent<PlayerManager>();
			// The checkpoint at x 25 in Large is reserved before the one at x 10, yet it is kept:
			// the second manager does not start at the start position and has size level 2.
			first.SetReserveRespawn(new Respawn.Data { Pos = new Vector3(25, 0, 0), Size = Define.SizeDef.Large });
			first.SetReserveRespawn(new Respawn.Data { Pos = new Vector3(10, 0, 0), Size = Define.SizeDef.Small });
			first.ConfirmRespawn();
			// The confirmed checkpoint carries over to a PlayerManager created after this one is
			// destroyed.
			UnityEngine.Object.DestroyImmediate(first.gameObject);

			PlayerManager second = new GameObject("Manager").AddComponent<PlayerManager>();
			Engine.Step();
			try
			{
				Assert.False(second.IsStartPosition);
				Assert.Equal(2, second.SizeLevel);
			}
			finally
			{
				UnityEngine.Object.DestroyImmediate(second.gameObject);
			}
		}
	}
}
