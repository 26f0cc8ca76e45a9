/*
 * Checks a first launch on a new data directory: the Top screen's music, banner and analytics; the
 * move to stage 1 with no loading screen; clearing it; and that a second run on the same directory
 * comes back to Top with the progress kept.
 */
using Xunit;

namespace Tests
{
	public class StartTests
	{
		[Fact]
		public void ANewPlayerReachesTopPlaysStageOneAndKeepsTheProgress()
		{
			string dir = Host.NewDataDir();
			// Blocks: 1 state, 3 the wait after start, 4 state, 7 the state after the start tap
			// and hold, 10 the state after the goal.
			string[] run = Host.Run(dir, "state", "click Top Top.OnStart", "wait 2", "state", "tap", "hold 2", "state", "touch Goal", "wait 3", "state");

			// Despite its name, this holds the final state, taken on the clear screen.
			string top = run.Last("state");
			Assert.Contains("[sound] play Top", run[0]);
			Assert.Contains("[ad] banner shown", run[0]);
			Assert.Contains("[analytics] screen Top", run[0]);
			Assert.Contains("scene Top", run[1]);

			string stage = run[4];
			Assert.Contains("scene Stage01", stage);
			Assert.Contains("status Wait", stage);
			Assert.Contains("[sound] play Game", run[3]);
			Assert.DoesNotContain("Loading", stage);

			Assert.Contains("status Game", run[7]);
			Assert.Contains("popups Clear", top);
			Assert.Contains("stage 1 released True clear True retry 0", top);
			Assert.Contains("stage 2 released True", top);

			// A second Host.Run with the same directory checks that the saved progress is loaded
			// on launch.
			string again = Host.Run(dir, "state").Last("state");
			Assert.Contains("scene Top", again);
			Assert.Contains("stage 2 released True", again);
		}
	}
}
