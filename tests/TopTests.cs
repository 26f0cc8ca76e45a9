/*
 * Checks the Top screen's settings, sound and ranking buttons, reading each command's output block
 * by index or by its command text. The first test runs twice on one data directory so the second
 * launch shows which settings were saved.
 */
using Xunit;

namespace Tests
{
	public class TopTests
	{
		[Fact]
		public void SoundAndPushSettingsAreSavedAndAppliedAfterARestart()
		{
			string dir = Host.NewDataDir();
			string[] first = Host.Run(dir, "click Canvas Setting.OnOpen", "click Canvas Setting.OnSound", "click Canvas Setting.OnPush", "click Canvas Setting.OnClose", "state");
			Assert.Contains("[native] push unregister", first.Last("click Canvas Setting.OnPush"));
			// An empty popup list after closing the settings screen prints as "popups " followed
			// by the line end.
			Assert.Contains("popups \n", first.Last("state"));

			// The relaunch's first block shows push stays unregistered, the Top bgm is at volume
			// 0, and a help click plays no sound.
			string[] again = Host.Run(dir, "state", "click Top Top.OnHelp True");
			Assert.Contains("[native] push unregister", again[0]);
			Assert.DoesNotContain("push register", again[0]);
			Assert.Contains("bgm Top volume 0.00", again.Last("state"));
			Assert.Contains("config sound False push False", again.Last("state"));
			Assert.DoesNotContain("[sound]", again.Last("click"));
		}

		[Fact]
		public void SoundOffMutesSeAndTheBgmVolumeWhileTheBgmKeepsRunning()
		{
			// Blocks: 1 sound off, 2 help, 3 state, 4 sound on, 5 a short wait, 6 state.
			string[] run = Host.Run(Host.NewDataDir(), "click Canvas Setting.OnSound", "click Top Top.OnHelp False", "state",
				"click Canvas Setting.OnSound", "wait 0.1", "state");

			Assert.DoesNotContain("[sound]", run[1] + run[2]);
			Assert.Contains("bgm Top volume 0.00", run[3]);
			// Turning sound back on plays a decide sound in its own block, and the bgm volume
			// returns to 1.00 by the last state.
			Assert.Contains("[sound] play Decide", run[4]);
			Assert.Contains("bgm Top volume 1.00", run.Last("state"));
		}

		[Fact]
		public void RankingsFirstTapOnlySignsInAndTheNextOpensTheLeaderboard()
		{
			string[] run = Host.Run(Host.NewDataDir(), "click Top Top.OnRanking", "wait 0.5", "click Top Top.OnRanking");

			// Sign-in can finish during the half-second wait, so blocks 1 and 2 are checked
			// together; only the second ranking click shows the leaderboard.
			string signIn = run[1] + run[2];
			Assert.Contains("[social] play games activated", signIn);
			Assert.Contains("[social] signed in", signIn);
			Assert.Contains("[social] rank", signIn);
			Assert.DoesNotContain("leaderboard shown", signIn);
			Assert.Contains("[social] leaderboard shown", run[3]);
			Assert.DoesNotContain("signed in", run[3]);
		}
	}
}
