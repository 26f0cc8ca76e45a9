/*
 * Each test drives the game with a Host.Run script of text commands against a fresh data
 * directory, then checks the ad, native, analytics and sound lines printed after chosen commands.
 * The assertions treat index 0 as the launch output and index n as the output of the nth command,
 * so inserting a command shifts every later index an assertion reads.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	public class ServiceTests
	{
		/// <summary>
		/// This shared prefix starts the game from Top, waits for the stage, taps to begin, touches
		/// the goal and waits for the clear screen; it fills blocks 1 to 5, and the run's own
		/// commands start at index 6.
		/// </summary>
		static readonly string[] ClearStageOne = { "click Top Top.OnStart", "wait 2", "tap", "touch Goal", "wait 3" };

		/// <summary>
		/// Screen 1080x1920 (the base size, not taller) and density 3: banner 170/(50*3) = 1.133 gives
		/// 360x56; rectangle 875/750 gives 350x291, x (540-525)/3 = 5, bottom 408, centre 960-437 = 523;
		/// popup rectangle 800/750 gives 320x266, x (540-480)/3 = 20; Five 320*607/180 = 1079 wide,
		/// 606 high, at 540-539 = 1 on the top.
		/// </summary>
		[Fact]
		public void AdsAppearWhereTheScreensAskWithSizesFromScreenAndDensity()
		{
			// Blocks 6 to 15 are next stage, two waits, the loading tap, a wait, the start tap,
			// then pause open, close, open and a final wait.
			string[] run = Host.Run(Host.NewDataDir(), ClearStageOne.Concat(new[] { "click Canvas Clear.OnNextStage", "wait 2", "wait 5",
				"click Loading Loading.OnTap", "wait 3", "tap", "click Canvas Pause.OnOpen", "click Canvas Pause.OnClose", "click Canvas Pause.OnOpen", "wait 2" }).ToArray());

			// The banner is hidden and shown again within the launch block; "(.*\n)*" lets any
			// lines lie between the matched ones.
			Assert.Matches("banner init 360x56 CENTER BOTTOM scale 1.133 .*\n\\[ad\\] banner hidden\n(.*\n)*\\[ad\\] banner shown", run[0]);
			Assert.Contains("[ad] interstitial shown YOUR_NEND_ID", run[5]);
			// The rectangle appears on the second stage's intro, two seconds after the next-stage
			// click.
			Assert.Contains("[ad] rectangle init 350x291 CENTER BOTTOM scale 1.167 x=5 margin 0,0,0,523", run[7]);
			Assert.Contains("[ad] rectangle shown", run[7]);
			// Tapping through the loading screen hides the rectangle.
			Assert.Contains("[ad] rectangle hidden", run[9]);
			string pause = run[12];
			Assert.Contains("[ad] five shown 1079x606 at 1,0", pause);
			Assert.Contains("[ad] banner hidden", pause);
			// With the pause screen open, the rectangle's bottom margin drops from the centred 523
			// to 408.
			Assert.Contains("[ad] rectangle margin 0,0,0,408", pause);
			Assert.Contains("[ad] five hidden", run[13]);
			Assert.Contains("[ad] banner shown", run[13]);
			Assert.Contains("[ad] popup rectangle init 320x266 CENTER BOTTOM scale 1.067 x=20 margin 0,0,0,408", run[15]);
			Assert.Contains("[ad] popup rectangle shown", run[15]);
		}

		[Fact]
		public void AFailedRectangleOrPopupRectangleAdIsLoadedAgain()
		{
			// Blocks 5, 6 and 9 are the first pause open, its close and the last wait.
			string[] run = Host.Run(Host.NewDataDir(), "click Top Top.OnStart", "wait 2", "tap", "adfail rectangle",
				"click Canvas Pause.OnOpen", "click Canvas Pause.OnClose", "adfail popup", "click Canvas Pause.OnOpen", "wait 2");

			// The reload after the failure can print in the pause-open block or the close block,
			// so both are joined before matching.
			Assert.Matches("\\[ad\\] rectangle receive failed\n(.*\n)*\\[ad\\] rectangle load", run[5] + run[6]);
			Assert.Matches("\\[ad\\] popup rectangle receive failed\n(.*\n)*\\[ad\\] popup rectangle load", run[9]);
		}

		[Fact]
		public void AVideoThatNeverAnswersFailsAfterThreeSecondsAndRunsTheRespawnOnce()
		{
			// Waits of 2.8 and 0.3 seconds straddle the three-second limit: the state at block 9
			// is still before it, and block 10 crosses it.
			string[] run = Host.Run(Host.NewDataDir(), "click Top Top.OnStart", "wait 2", "tap", "hold 7", "video none",
				"click Canvas Pause.OnOpen", "click Canvas Pause.OnRespawn", "wait 2.8", "state", "wait 0.3", "wait 2", "state");

			Assert.Contains("[ad] video shown", run[7]);
			Assert.Contains("popups Pause", run[9]);
			Assert.Contains("retry 0", run[9]);
			// The failure is logged only after the limit passes; block 12 then shows the respawn
			// applied once, with retry at 1 and the player back at 10.00 0.00.
			Assert.Contains("Adstir OnFailToLoad.", run[10]);
			Assert.Contains("status Wait retry 1", run[12]);
			Assert.Contains("Player0 active True pos 10.00 0.00", run[12]);
		}

		[Fact]
		public void ACancelledVideoRunsNoCallbackAndResumesTheBgm()
		{
			// The video is cancelled before the grow click, so blocks are found by their command
			// text rather than by index.
			string[] run = Host.Run(Host.NewDataDir(), ClearStageOne.Concat(new[] { "click Canvas Clear.OnCollection", "wait 2",
				"press Content/0/Baby", "video cancel", "click Select Collection.OnGrow", "wait 1", "state" }).ToArray());

			Assert.Contains("[ad] video cancel", run.Last("wait 1"));
			Assert.Contains("[ad] video close", run.Last("wait 1"));
			// grow False shows that the cancel ran no reward callback.
			Assert.Contains("stage 1 released True clear True retry 0 grow False", run.Last("state"));
			Assert.Contains("bgm Select volume 1.00", run.Last("state"));
		}

		[Fact]
		public void InterstitialIsSuppressedOnTheFirstTopOnTheFirstResumeAfterAVideoAndUnderAnAlert()
		{
			// Seven foreground commands occur: two on the first Top, one after the collection
			// screen, two after the video, one while the alert is open and one after it is
			// answered.
			string[] run = Host.Run(Host.NewDataDir(), new[] { "background", "foreground", "background", "foreground" }.Concat(ClearStageOne).Concat(new[] {
				"click Canvas Clear.OnCollection", "wait 2", "background", "foreground",
				"press Content/0/Baby", "video none", "click Select Collection.OnGrow", "background", "foreground", "background", "foreground",
				"click Manager UIManager.ShowAlert Quit? OK Cancel decide cancel", "background", "foreground", "alert 1", "background", "foreground" }).ToArray());

			// Keeps only the blocks that open with a foreground command, in order.
			string[] resumes = run.Where(b => b.StartsWith("foreground")).ToArray();
			Assert.DoesNotContain("interstitial shown", resumes[0] + resumes[1]);
			Assert.Contains("[ad] interstitial shown", resumes[2]);
			Assert.DoesNotContain("interstitial shown", resumes[3]);
			Assert.Contains("[ad] interstitial shown", resumes[4]);
			Assert.DoesNotContain("interstitial shown", resumes[5]);
			Assert.Contains("[ad] interstitial shown", resumes[6]);
		}

		[Fact]
		public void BackgroundSchedulesTheReminderOnlyWithPushOnAndResumeCancelsIt()
		{
			// Taking the time before the run lets the reminder time minus it fall within one day
			// (86400000 ms) plus a minute of slack.
			long before = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
			string[] run = Host.Run(Host.NewDataDir(), "background", "foreground", "click Canvas Setting.OnPush", "background");

			// Launch cancels reminder 1, the background in block 1 schedules it and the foreground
			// in block 2 cancels it; after OnPush turns push off, block 4's background schedules
			// nothing.
			Assert.Contains("[native] notification cancel 1", run[0]);
			long at = long.Parse(Regex.Match(run[1], "notification 1 at (\\d+) YOUR_APP_NAME").Groups[1].Value);
			Assert.InRange(at - before, 86400000L, 86400000L + 60000L);
			Assert.Contains("[native] notification cancel 1", run[2]);
			Assert.DoesNotContain("notification", run[4]);
		}

		[Fact]
		public void ShowAlertOpensTheNativeAlertAndItsCancelAnswerRunsOnlyTheCancelCallback()
		{
			string[] run = Host.Run(Host.NewDataDir(), "click Manager UIManager.ShowAlert Quit? OK Cancel decide cancel", "alert 1");

			// Block 1 shows the alert and block 2, after "alert 1", shows that only the cancel
			// callback ran.
			Assert.Contains("[native] alert Quit? [OK/Cancel]", run[1]);
			Assert.Contains("(callback cancel)", run[2]);
			Assert.DoesNotContain("(callback decide)", run[2]);
		}

		[Fact]
		public void AnSeWithAllItsSourcesBusyPlaysNothing()
		{
			// The first three help clicks are back to back; the third finds no free source and
			// prints no sound line, while after one second the fifth block plays again.
			string[] run = Host.Run(Host.NewDataDir(), "click Top Top.OnHelp True", "click Top Top.OnHelp True", "click Top Top.OnHelp True", "wait 1", "click Top Top.OnHelp True");

			Assert.Contains("[sound] play Decide", run[1] + run[2]);
			Assert.DoesNotContain("[sound]", run[3]);
			Assert.Contains("[sound] play Decide", run[5]);
		}
	}
}
