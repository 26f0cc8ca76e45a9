/*
 * Checks the stage select screen through separate game runs on saves from Host.SaveDir. It covers
 * paging by buttons and by drags, the look of each panel in select and collection modes, and
 * loading a stage from a panel. Block k is the k-th command's output; pages are 1080 wide, so the
 * content sits at x 0, -1080 or -2160.
 */
using System.IO;
using Xunit;

namespace Tests
{
	public class SelectTests
	{
		[Fact]
		public void AReleasedStagePressedOnSelectLoadsWithItsLoadingScreenOnce()
		{
			string dir = Host.SaveDir(4, (1, 0, false), (2, 0, false));
			string[] run = Host.Run(dir, "click Top Top.OnStart", "wait 1", "state",
				"click Select Select.OnNextPage", "wait 1", "state", "click Select Select.OnPrevPage", "wait 1", "state",
				"press Content/2/Unlock", "press Content/3/Unlock", "wait 1", "state");

			// The Select sound and screen event show in the wait after OnStart.
			Assert.Contains("[sound] play Select", run[2]);
			Assert.Contains("[analytics] screen Select", run[2]);
			string select = run[3];
			Assert.Contains("select content x 0 prev False next True title ステージ選択", select);
			Assert.Contains("panel 3 lock False unlock True clear False", select);
			Assert.Contains("panel 5 lock True unlock False", select);
			Assert.Contains("select content x -1080 prev True next True", run[6]);
			Assert.Contains("select content x 0 prev False next True", run[9]);

			// The two panels are pressed back to back: only the first plays Decide, and its stage
			// 3 is the one loaded.
			Assert.Contains("[sound] play Decide", run[10]);
			Assert.DoesNotContain("Decide", run[11]);
			string stage = run.Last("state");
			Assert.Contains("scene Stage03", stage);
			Assert.Contains("status Loading", stage);
		}

		[Fact]
		public void ALongOrFastDragTurnsOnePageAShortSlowOneSpringsBackAndPagesStayInOneToThree()
		{
			string dir = Host.SaveDir(2, (1, 0, false));
			// Results: drag 700 on page 1 stays at 0, -200 springs back, -700 2 turns to page 2,
			// -2000 turns only to page 3, -300 stays on the last page, and 600 2 returns to page
			// 2.
			string[] run = Host.Run(dir, "click Top Top.OnStart", "wait 1",
				"drag 700", "wait 1", "state",
				"drag -200", "wait 1", "state",
				"drag -700 2", "wait 1", "state",
				"drag -2000", "wait 1", "state",
				"drag -300", "wait 1", "state",
				"drag 600 2", "wait 1", "state");

			Assert.Contains("select content x 0 prev False next True", run[5]);
			Assert.Contains("select content x 0 prev False next True", run[8]);
			Assert.Contains("select content x -1080 prev True next True", run[11]);
			Assert.Contains("select content x -2160 prev True next False", run[14]);
			Assert.Contains("select content x -2160 prev True next False", run[17]);
			Assert.Contains("select content x -1080 prev True next True", run[20]);
		}

		[Fact]
		public void PanelsShowLockClearAndPerfectAtTheirGridPlaceAndSwitchToBabiesInCollectionMode()
		{
			string dir = Host.SaveDir(4, (1, 0, false), (2, 3, false));
			string[] run = Host.Run(dir, "click Top Top.OnStart", "wait 1", "state",
				"click Select Select.OnCollection", "wait 0.1", "state", "click Select Select.OnBack", "wait 1", "state");

			string select = run[3];
			// Panels sit four to a row from (192, -116), 232 apart in x and 240 apart in y; stage
			// 2, cleared with three retries, is not perfect.
			Assert.Contains("panel 1 lock False unlock True clear True perfect True baby False new True at 192 -116", select);
			Assert.Contains("panel 2 lock False unlock True clear True perfect False baby False new True at 424 -116", select);
			Assert.Contains("panel 4 lock False unlock True clear False perfect False baby False new True at 888 -116", select);
			Assert.Contains("panel 5 lock True unlock False clear False perfect False baby False new True at 192 -356", select);

			string collection = run[6];
			Assert.Contains("title コレクション iconBaby False iconSelect True", collection);
			// In collection mode a cleared stage shows its baby, and an uncleared one is locked,
			// even a released one like stage 3.
			Assert.Contains("panel 2 lock False unlock False clear True perfect False baby True", collection);
			Assert.Contains("panel 3 lock True unlock False clear False perfect False baby False", collection);
			Assert.Contains("panel 5 lock True unlock False", collection);

			Assert.Contains("scene Top", run[9]);
			// Going back from Select reaches Top with no interstitial in either block.
			Assert.DoesNotContain("interstitial", run[7] + run[8]);
		}
	}
}
