using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Tests
{
	/// <summary>
	/// Runs the example host as a child process, so each run starts with fresh static state,
	/// and splits what it prints into one block per command.
	/// </summary>
	static class Host
	{
		public static string NewDataDir()
		{
			string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>
		/// A data folder whose save (SaveManager's layout: config at 0, stage k at 256 + 32 * k)
		/// releases stages 1..released and clears the given ones, every New mark on.
		/// </summary>
		public static string SaveDir(int released, params (int No, int Retry, bool Grow)[] cleared)
		{
			string dir = Host.NewDataDir();
			using(BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(dir, "save.dat"))))
			{
				w.Write(2L);
				w.Write(true);
				w.Write(true);
				w.Write(false);
				w.Write(false);
				for(int no = 0; no < 128; ++no)
				{
					var clear = System.Array.Find(cleared, c => c.No == no);
					w.Seek(256 + 32 * no, SeekOrigin.Begin);
					w.Write(no >= 1 && no <= released);
					w.Write(clear.No == no);
					w.Write(clear.Retry);
					w.Write(true);
					w.Write(clear.Grow);
				}
			}
			return dir;
		}

		public static string[] Run(string dataDir, params string[] commands)
		{
			ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
			{
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				UseShellExecute = false,
			};
			info.Environment["GAME_DATA_DIR"] = dataDir;
			using(Process process = Process.Start(info))
			{
				process.StandardInput.Write(string.Join("\n", commands) + "\n");
				process.StandardInput.Close();
				string output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				return ("\n" + output).Split("\n> ");
			}
		}

		/// <summary>
		/// The block of the last command that starts with command.
		/// </summary>
		public static string Last(this string[] blocks, string command)
		{
			return blocks.Last(b => b.StartsWith(command));
		}
	}
}
