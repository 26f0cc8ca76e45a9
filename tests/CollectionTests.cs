/*
 * Checks the collection screen through separate game runs on saves from Host.SaveDir. It covers
 * how baby panels show, what opening one does to its New mark, how a video's outcome decides
 * whether a baby grows, and what each share index sends and writes. Png reads expected images from
 * files beside the test binaries, which are compared byte for byte with share.png in the data
 * folder.
 */
using System;
using System.IO;
using Xunit;

namespace Tests
{
	public class CollectionTests
	{
		static byte[] Png(string path)
		{
			return File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, path));
		}

		[Fact]
		public void ABabyOpensWithItsNameClearsItsNewMarkAndGrowsThroughACompletedVideo()
		{
			// Stages 1 to 4 are released, and 1 and 2 are cleared with no retry and not grown;
			// block k is the k-th command's output.
			string dir = Host.SaveDir(4, (1, 0, false), (2, 0, false));
			string[] run = Host.Run(dir, "click Top Top.OnCollection", "wait 1", "state",
				"press Content/1/Baby", "state", "video complete", "click Select Collection.OnGrow", "wait 1", "state");

			string collection = run[3];
			Assert.Contains("panel 1 lock False unlock False clear True perfect True baby True new True at 192 -116 sprite Baby1", collection);
			Assert.Contains("panel 2 lock False unlock False clear True perfect True baby True new True at 424 -116 sprite Baby2", collection);

			// Content/1 opens stage 2, whose New mark is now off in the save and on its panel,
			// while stage 1's stays on.
			string open = run[5];
			Assert.Contains("[sound] play Decide", run[4]);
			Assert.Contains("popups Collection", open);
			Assert.Contains("collection name ふわりん sprite Baby2 grow True play True", open);
			Assert.Contains("stage 2 released True clear True retry 0 grow False new False", open);
			Assert.Contains("baby True new False at 424 -116", open);
			Assert.Contains("baby True new True at 192 -116", open);

			// The video's outcome is given before OnGrow is clicked; with complete, the grow is
			// saved and the popup and panel switch to the grown name and Grow2.
			string grown = run[9];
			Assert.Contains("[analytics] event Collection/Grow/Stage2", run[7]);
			Assert.Contains("stage 2 released True clear True retry 0 grow True new False", grown);
			Assert.Contains("collection name ふわりんキング sprite Grow2 grow False play False", grown);
			Assert.Contains("at 424 -116 sprite Grow2", grown);
			// A new run on the same folder still reads the grow from save.dat.
			Assert.Contains("stage 2 released True clear True retry 0 grow True new False", Host.Run(dir, "state").Last("state"));
		}

		[Fact]
		public void ACancelledGrowChangesNothing()
		{
			string dir = Host.SaveDir(2, (1, 0, false));
			string[] run = Host.Run(dir, "click Top Top.OnCollection", "wait 1", "press Content/0/Baby",
				"video cancel", "click Select Collection.OnGrow", "wait 1", "state");

			// OnGrow still logs its event, but after a cancelled video the stage stays ungrown and
			// the popup still offers to grow.
			string state = run.Last("state");
			Assert.Contains("[analytics] event Collection/Grow/Stage1", run[5]);
			Assert.Contains("stage 1 released True clear True retry 0 grow False", state);
			Assert.Contains("collection name ぴよまる sprite Baby1 grow True play True", state);
			Assert.Contains("at 192 -116 sprite Baby1", state);
		}

		[Fact]
		public void NamesWithAngleBracketsBecomeTwoLines()
		{
			string dir = Host.SaveDir(4, (4, 0, false));
			string[] run = Host.Run(dir, "click Top Top.OnCollection", "wait 1", "press Content/3/Baby", "state",
				"video complete", "click Select Collection.OnGrow", "wait 1", "state");

			// The state output writes the name's line break as a backslash and an n, which the
			// doubled backslash here matches.
			Assert.Contains("collection name もちもち\\nベビー sprite Baby4", run[4]);
			Assert.Contains("collection name もちもち\\nジャイアント sprite Grow4", run[8]);
		}

		[Fact]
		public void EachShareSendsItsIntentOrNativeCallAndTheBabySharesWriteTheSpritesPng()
		{
			// Stage 2 is saved as grown, so the second run shares its Grow2 sprite.
			string dir = Host.SaveDir(4, (1, 0, false), (2, 0, true));
			string share = Path.Combine(dir, "share.png");
			string[] run = Host.Run(dir, "click Top Top.OnCollection", "wait 1", "press Content/0/Baby",
				"click Select Share.OnShare 2", "wait 0.2", "click Select Share.OnShare 1", "click Select Share.OnShare 4");
			// Index 2 goes to Instagram with the share path, and its output may fall in the
			// following wait block, hence the joined blocks; indices 1 and 4 go to LINE with the
			// two texts.
			Assert.Contains("[native] instagram 赤ちゃんを集めよう！ " + share, run[4] + run[5]);
			Assert.Contains("[analytics] event Share/Instagram/", run[4]);
			Assert.Contains("[native] line 赤ちゃんを集めよう！", run[6]);
			Assert.Contains("[native] line 赤ちゃんが生まれました！", run[7]);
			// After these three shares, share.png holds the StreamingAssets image.
			Assert.Equal(Png("StreamingAssets/share.png"), File.ReadAllBytes(share));

			run = Host.Run(dir, "click Top Top.OnCollection", "wait 1", "press Content/1/Baby",
				"click Select Share.OnShare 0", "click Select Share.OnShare 3", "wait 0.2", "click Select Share.OnShare 5", "wait 0.2");
			// Index 0 starts an Android text SEND intent for the Twitter package with the first
			// text.
			Assert.Contains("[android] startActivity action=android.intent.action.SEND package=com.twitter.android type=text/plain extras={android.intent.extra.TEXT=赤ちゃんを集めよう！ https://example.com/share}", run[4]);
			Assert.Contains("type=image/* extras={android.intent.extra.TEXT=赤ちゃんが生まれました！, android.intent.extra.STREAM=file://" + share + "}", run[5] + run[6]);
			Assert.Contains("[native] instagram 赤ちゃんが生まれました！ " + share, run[7] + run[8]);
			// After the shares of grown stage 2, share.png is byte for byte that stage's Grow2
			// sprite file.
			Assert.Equal(Png("Resources/Collection/Grow2.png"), File.ReadAllBytes(share));
		}
	}
}
