/*
 * Checks game over, the pause popup and respawn by driving separate game runs. ToStage presses a
 * stage's panel on Select, which Top.OnStart opens with these saves. Die and Retry are appended to
 * die and come back, and States keeps only the blocks of state commands, so states[i] is the i-th
 * state of a run. Local functions read the Player0 line from a state to compare positions.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
	public class GameOverTests
	{
		/// <summary>
		/// From Top through Select's panel and the loading screen into stage no.
		/// </summary>
		static List<string> ToStage(int no)
		{
			// Content children count from 0, so stage no is panel no - 1; wait 6 lets the loading
			// screen get ready before it is tapped.
			return new List<string> { "click Top Top.OnStart", "wait 2", "press Content/" + (no - 1) + "/Unlock", "wait 6", "click Loading Loading.OnTap", "wait 2" };
		}

		/// <summary>
		/// Each death ends in a state, so ThreeGameOvers yields three states before any commands
		/// passed as after.
		/// </summary>
		static readonly string[] Die = { "tap", "wait 1", "touch Dead", "wait 2", "state" };
		static readonly string[] Retry = { "press Canvas/Popup/GameOver/Retry", "wait 3" };

		/// <summary>
		/// Dies three times in a row, retrying from the game-over popup after the first two.
		/// </summary>
		static string[] ThreeGameOvers(string dir, int no, params string[] after)
		{
			List<string> commands = ToStage(no);
			commands.AddRange(Die.Concat(Retry).Concat(Die).Concat(Retry).Concat(Die).Concat(after));
			return Host.Run(dir, commands.ToArray());
		}

		static string[] States(string[] run)
		{
			return run.Where(b => b.StartsWith("state")).ToArray();
		}

		[Fact]
		public void TheThirdGameOverOnStageFourOffersTheVideoThatReleasesTheNextFourStages()
		{
			// Stages 1 to 4 are released and only 1 and 2 are cleared, so stage 4 is released but
			// not cleared.
			string dir = Host.SaveDir(4, (1, 0, false), (2, 0, false));
			string[] run = ThreeGameOvers(dir, 4, "video complete", "click Canvas RecommendVideo.OnWatch", "wait 2", "state");
			string[] states = States(run);

			Assert.Contains("scene Stage04", states[0]);
			Assert.Contains("popups GameOver", states[0]);
			// The block right after the first touch Dead, its wait 2, shows the rectangle ad.
			Assert.Contains("[ad] rectangle shown", run[System.Array.FindIndex(run, b => b.StartsWith("touch Dead")) + 1]);
			Assert.Contains("popups GameOver", states[1]);
			// The third game over opens only RecommendVideo, in place of GameOver.
			Assert.Contains("popups RecommendVideo", states[2]);
			Assert.DoesNotContain("GameOver", states[2]);

			string after = states[3];
			// Watching after a completed video loads stage 5 with stages 5 to 8 released.
			Assert.Contains("scene Stage05", after);
			for(int no = 5; no <= 8; ++no)
			{
				Assert.Contains("stage " + no + " released True", after);
			}
			Assert.Contains("[ad] video complete", run.Last("wait 2"));

			// A fresh run on the same folder shows the releases saved, while stage 4 itself stays
			// uncleared.
			string again = Host.Run(dir, "state").Last("state");
			Assert.Contains("stage 8 released True", again);
			Assert.Contains("stage 4 released True clear False", again);
		}

		[Fact]
		public void OnlyAnUnclearedKeyStageOffersTheVideoOnTheThirdGameOver()
		{
			// Stage 3 is no key stage, stage 4 is cleared, stage 8 is the last (never a key stage).
			foreach(var (no, cleared) in new[] { (3, new[] { 1, 2 }), (4, new[] { 1, 2, 4 }), (8, new[] { 1, 2 }) })
			{
				// Every case must give exactly three states, each still in the stage with GameOver
				// open, so no video offer replaced one.
				string[] states = States(ThreeGameOvers(Host.SaveDir(8, cleared.Select(c => (c, 0, false)).ToArray()), no));
				Assert.Equal(3, states.Length);
				foreach(string state in states)
				{
					Assert.Contains("scene Stage0" + no, state);
					Assert.Contains("popups GameOver", state);
				}
			}
		}

		[Fact]
		public void RespawnThroughThePauseVideoRestartsAtTheCheckpointInItsSizeAndCountsARetry()
		{
			string dir = Host.SaveDir(4, (1, 0, false), (2, 0, false));
			List<string> commands = ToStage(3);
			commands.AddRange(new[] {
				"tap", "touch WarpIn", "wait 2", "state",
				"press Canvas/PauseButton", "video complete", "press Canvas/Popup/Pause/Respawn", "wait 1", "state",
				"tap", "state", "touch Goal", "wait 3", "state" });
			string[] run = Host.Run(dir, commands.ToArray());
			string[] states = States(run);

			// After the warp, Player0 stands at x 20 in size 1.
			Assert.Contains("Player0 active True pos 20.00", states[0]);
			Assert.Contains("size 1", states[0]);

			// Back at the checkpoint (x 10, size Small), one retry counted, waiting for the tap.
			string respawned = states[1];
			Assert.Contains("scene Stage03", respawned);
			Assert.Contains("status Wait retry 1", respawned);
			Assert.Contains("Player0 active True pos 10.00 0.00 size 0", respawned);
			// The popups line ends right after its label, so no popup is open.
			Assert.Contains("popups \n", respawned);

			// The spawn animation is skipped: the first tap starts play.
			Assert.Contains("status Game retry 1", states[2]);
			// Clearing after the respawn saves the counted retry with the stage.
			Assert.Contains("stage 3 released True clear True retry 1", states[3]);
		}

		[Fact]
		public void ACancelledRespawnVideoRespawnsNobodyWhenTheReloadAfterItFails()
		{
			string dir = Host.SaveDir(4, (1, 0, false), (2, 0, false));
			List<string> commands = ToStage(3);
			commands.AddRange(new[] { "tap", "touch WarpIn", "wait 2",
				"press Canvas/PauseButton", "video cancel", "press Canvas/Popup/Pause/Respawn", "video fail", "wait 1", "state" });
			string[] run = Host.Run(dir, commands.ToArray());

			// With the respawn video cancelled and its reload failing, the player stays at x 20 in
			// play with Pause the only popup, and no retry is counted.
			Assert.Contains("[ad] video load failed", run.Last("wait 1"));
			Assert.Contains("status Game retry 0 respawn True", run.Last("state"));
			Assert.Contains("Player0 active True pos 20.00", run.Last("state"));
			Assert.Contains("popups Pause\n", run.Last("state"));
		}

		[Fact]
		public void AFingerHeldOnThePauseButtonDoesNotLiftThePlayer()
		{
			string[] run = Host.Run(Host.NewDataDir(), "click Top Top.OnStart", "wait 2", "tap", "state",
				"click Canvas Pause.OnPointerDown", "hold 1", "click Canvas Pause.OnPointerUp", "state");
			// Y takes the sixth space-separated token of the Player0 line, the y after pos, parsed
			// with the invariant culture so the decimal point reads the same in any locale.
			float Y(string state) { return float.Parse(state.Split('\n').First(l => l.StartsWith("Player0")).Split(' ')[5], System.Globalization.CultureInfo.InvariantCulture); }

			// The player must have fallen more than one unit while the finger stayed on the pause
			// button.
			Assert.True(Y(run.Last("state")) < Y(run.First(b => b.StartsWith("state"))) - 1.0f);
		}

		[Fact]
		public void PauseStopsTimeAndItsButtonsWaitForTheAdPopupOnTheSecondOpening()
		{
			string dir = Host.SaveDir(4, (1, 0, false), (2, 0, false));
			List<string> commands = ToStage(3);
			// States: 0 just after pausing, 1 after 1.5 s paused, 2 after Close, 3 in the second
			// pause, 4 after Retry, Menu and Top, 5 after tapping the ad popup, 6 after Top.
			commands.AddRange(new[] {
				"tap", "hold 0.5", "press Canvas/PauseButton", "state", "press Canvas/Popup/Pause/Respawn", "wait 1.5", "state", "press Canvas/Popup/Pause/Close", "wait 0.5", "state",
				"press Canvas/PauseButton", "wait 1.5", "state",
				"press Canvas/Popup/Pause/Retry", "press Canvas/Popup/Pause/Menu", "press Canvas/Popup/Pause/Top", "wait 2", "state",
				"press Canvas/Popup/Adpopup/Tap", "state", "press Canvas/Popup/Pause/Top", "wait 2", "state" });
			string[] run = Host.Run(dir, commands.ToArray());
			string[] states = States(run);
			// Pos returns the whole Player0 line, so equal lines mean the player did not move.
			string Pos(string state) { return state.Split('\n').First(l => l.StartsWith("Player0")); }

			// First opening: time stands still, the Five ad shows, the banner hides, no ad popup.
			string open = run.First(b => b.StartsWith("press Canvas/PauseButton"));
			Assert.Contains("[ad] five shown", open);
			Assert.Contains("[ad] banner hidden", open);
			Assert.Contains("popups Pause\n", states[1]);
			Assert.Equal(Pos(states[0]), Pos(states[1]));
			// No checkpoint reserved yet: no Respawn button.
			Assert.Contains("is not pressable", run.First(b => b.StartsWith("press Canvas/Popup/Pause/Respawn")));
			string close = run.First(b => b.StartsWith("press Canvas/Popup/Pause/Close"));
			Assert.Contains("[ad] five hidden", close);
			Assert.Contains("[ad] banner shown", close);
			// Half a second after Close, the player has moved again.
			Assert.NotEqual(Pos(states[1]), Pos(states[2]));

			// Second opening: the ad popup replaces the rectangle, and the buttons do nothing.
			Assert.Contains("popups Pause,Adpopup", states[3]);
			Assert.Contains("[ad] popup rectangle shown", run.Last("wait 1.5"));
			Assert.Contains("scene Stage03", states[4]);
			Assert.Contains("popups Pause,Adpopup", states[4]);
			// Retry, Menu and Top leave the scene, the popups and the player as they were.
			Assert.Equal(Pos(states[3]), Pos(states[4]));

			// Tapping the ad popup frees them: Top goes back to the title.
			Assert.Contains("popups Pause\n", states[5]);
			Assert.Contains("scene Top", states[6]);
		}
	}
}
