/*
 * Checks what clearing a stage does, in two ways. The first two tests drive a separate game
 * process through Host.Run with a fresh data folder, where block k of the result belongs to the
 * k-th command. The other tests build a stage scene in this process with EnterStage, call
 * SaveUtility.StageClear and inspect the SaveManager directly, then tear down with Leave. Those
 * in-process tests set the static GameManager.RetryCount and put it back to 0 in finally, since a
 * static value stays set for later tests in the same process.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
	public class ClearTests
	{
		/// <summary>
		/// On a first launch Top.OnStart leads straight into stage 1, then a tap starts play and
		/// touching Goal clears it.
		/// </summary>
		static readonly string[] ClearFirst = { "click Top Top.OnStart", "wait 2", "tap", "touch Goal", "wait 2" };
		/// <summary>
		/// Each later stage goes from the Clear popup to the next stage's loading screen, taps it
		/// once wait 6 has let it get ready, then plays to Goal.
		/// </summary>
		static readonly string[] ClearNext = { "click Canvas Clear.OnNextStage", "wait 6", "click Loading Loading.OnTap", "wait 2", "tap", "touch Goal", "wait 2" };

		[Fact]
		public void ClearingStageOneShowsItsBabyAndLeadsToStageTwo()
		{
			// Here run[5] is the wait after touching Goal, run[6] the state with the Clear popup,
			// and the last state follows OnNextStage and one more second.
			string[] run = Host.Run(Host.NewDataDir(), ClearFirst.Concat(new[] { "state", "click Canvas Clear.OnNextStage", "wait 1", "state" }).ToArray());
			string clear = run[6];

			Assert.Contains("[sound] play Goal", run[5]);
			Assert.Contains("[analytics] event Game/Clear/Stage:1 0", run[5]);
			Assert.Contains("popups Clear", clear);
			Assert.Contains("Clear/Name active True text ぴよまる|が生まれた！", clear);
			Assert.Contains("Clear/Perfect active True", clear);
			Assert.Contains("stage 1 released True clear True retry 0", clear);
			Assert.Contains("stage 2 released True clear False", clear);
			Assert.Contains("scene Stage02", run.Last("state"));
			Assert.Contains("status Loading", run.Last("state"));
		}

		[Fact]
		public void EachClearReleasesByItsPatternAndTheThirdAsksForAReview()
		{
			// Clears stages 1 to 8 in order with a state after each, so states[k - 1] shows the
			// save after stage k; Range(2, 7) yields the seven later stages, and n itself is not
			// used. The final press tries Next on the Clear popup after stage 8.
			string[] commands = ClearFirst.Concat(new[] { "state" })
				.Concat(Enumerable.Range(2, 7).SelectMany(n => ClearNext.Concat(new[] { "state" })))
				.Concat(new[] { "press Canvas/Popup/Clear/Footer/Next" }).ToArray();
			string[] run = Host.Run(Host.NewDataDir(), commands);
			string[] states = run.Where(b => b.StartsWith("state")).ToArray();
			// Reads from one state block which of stages 1 to 8 are released, e.g. released(2) is
			// true for stages 1 to 4 after stage 2's clear.
			Func<int, bool[]> released = after => Enumerable.Range(1, 8).Select(n => states[after - 1].Contains("stage " + n + " released True")).ToArray();

			Assert.Equal(new[] { true, true, false, false, false, false, false, false }, released(1));
			Assert.Equal(new[] { true, true, true, true, false, false, false, false }, released(2));
			Assert.Equal(released(2), released(3));
			Assert.Equal(Enumerable.Repeat(true, 8).ToArray(), released(4));
			Assert.Contains("stage 8 released True clear True", states[7]);
			Assert.Contains("is not pressable", run.Last("press"));

			// The block holding the third clear's analytics event has the review request and no
			// interstitial; the fourth clear's block has the interstitial.
			string third = run.First(b => b.Contains("event Game/Clear/Stage:3"));
			Assert.Contains("[native] review", third);
			Assert.DoesNotContain("interstitial shown", third);
			Assert.Contains("interstitial shown", run.First(b => b.Contains("event Game/Clear/Stage:4")));
		}

		//---------------------------------------
		// 進行のルール (in-process: the save and the stage's number)
		//---------------------------------------
		static SaveManager EnterStage(int no)
		{
			// A fresh data folder gives the SaveManager created below the default save, where only
			// stage 1 is released, so the expected releases are stage 1 plus the pattern.
			Environment.SetEnvironmentVariable(Application.DataPathVariable, Host.NewDataDir());
			string name = string.Format("Stage{0:00}", no);
			Engine.RegisterScene(name, () => new GameObject("Manager").AddComponent<StageManager>());
			SceneManager.LoadScene(name);
			Engine.Step();
			Engine.Step();
			return new GameObject("SaveManager").AddComponent<SaveManager>();
		}

		static void Leave(SaveManager save)
		{
			// Destroys both managers so the next in-process test can build its own;
			// StageManager.Instance reaches the one the scene created.
			UnityEngine.Object.DestroyImmediate(save.gameObject);
			UnityEngine.Object.DestroyImmediate(StageManager.Instance.gameObject);
		}

		[Theory]
		[InlineData(1, new[] { 2 })]
		[InlineData(2, new[] { 3, 4 })]
		[InlineData(3, new int[0])]
		[InlineData(4, new[] { 5, 6, 7, 8 })]
		[InlineData(8, new int[0])]
		public void AFirstClearReleasesByTheStagesPattern(int stage, int[] expected)
		{
			SaveManager save = EnterStage(stage);
			try
			{
				GameManager.RetryCount = 2;
				SaveUtility.StageClear();
				Assert.True(save.Stage[stage].IsClear);
				Assert.Equal(2, save.Stage[stage].RetryCount);
				// Released stages over 1..12 must equal stage 1 plus the pattern, e.g. clearing
				// stage 4 gives 1, 5, 6, 7, 8, while stage 3 or 8 releases none.
				Assert.Equal(new[] { 1 }.Concat(expected).OrderBy(n => n), Enumerable.Range(1, 12).Where(n => save.Stage[n].IsReleased));
			}
			finally
			{
				GameManager.RetryCount = 0;
				Leave(save);
			}
		}

		[Fact]
		public void AReplayOnlyLowersTheRetryCountAndClearsGrow()
		{
			SaveManager save = EnterStage(3);
			try
			{
				save.Stage[3].IsClear = true;
				save.Stage[3].RetryCount = 2;
				save.Stage[3].IsGrow = true;
				GameManager.RetryCount = 3;
				// A replay keeps the lower retry count: the stored 2 stays against a run with 3,
				// then drops to 1 after a run with 1. The replay also turns IsGrow off.
				SaveUtility.StageClear();
				Assert.Equal(2, save.Stage[3].RetryCount);
				Assert.False(save.Stage[3].IsGrow);
				Assert.False(save.Stage[4].IsReleased);
				GameManager.RetryCount = 1;
				SaveUtility.StageClear();
				Assert.Equal(1, save.Stage[3].RetryCount);
			}
			finally
			{
				GameManager.RetryCount = 0;
				Leave(save);
			}
		}

		[Fact]
		public void TheRankingScoreCountsOnlyNoRetryClears()
		{
			SaveManager save = EnterStage(2);
			UIManager ui = new GameObject("Manager").AddComponent<UIManager>();
			// SendRanking is private, so it is reached by reflection and invoked with no
			// arguments.
			MethodInfo send = typeof(UIManager).GetMethod("SendRanking", BindingFlags.Instance | BindingFlags.NonPublic);
			try
			{
				RankingUtility.ShowLeaderboardUI();
				Engine.Step();
				save.Stage[1].IsClear = true;
				save.Stage[2].IsClear = true;
				save.Stage[2].RetryCount = 1;
				// With stage 2 at one retry, this send reports nothing.
				send.Invoke(ui, null);
				Engine.Step();
				Assert.Empty(Social.ReportedScores);

				save.Stage[2].RetryCount = 0;
				save.Stage[5].IsClear = true;
				save.Stage[6].IsClear = true;
				save.Stage[6].RetryCount = 4;
				// Stages 1, 2 and 5 are now cleared with no retry and stage 6 with four, so the
				// one reported score is 3.
				send.Invoke(ui, null);
				Engine.Step();
				Assert.Equal(new long[] { 3 }, Social.ReportedScores);
			}
			finally
			{
				UnityEngine.Object.DestroyImmediate(ui.gameObject);
				Leave(save);
			}
		}
	}
}
