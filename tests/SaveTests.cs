/*
 * Checks that a SaveManager on an empty data folder writes save.dat with defaults (only stage 1
 * released, sound and push on). It also checks that changes it saves are read back by a new
 * SaveManager on the same folder.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class SaveTests
	{
		[Fact]
		public void FirstLaunchWritesTheDefaultSaveAndASecondManagerLoadsIt()
		{
			string dir = Host.NewDataDir();
			// The data path variable points both managers at this folder.
			Environment.SetEnvironmentVariable(Application.DataPathVariable, dir);

			SaveManager first = new GameObject("SaveManager").AddComponent<SaveManager>();
			Assert.True(File.Exists(Path.Combine(dir, "save.dat")));
			Assert.True(first.Stage[1].IsReleased);
			Assert.False(first.Stage[2].IsReleased);
			Assert.True(first.Config.IsSound && first.Config.IsPush);

			first.Config.IsSound = false;
			first.Stage[2].IsClear = true;
			first.Stage[2].RetryCount = 5;
			first.Save();
			UnityEngine.Object.DestroyImmediate(first.gameObject);

			SaveManager second = new GameObject("SaveManager").AddComponent<SaveManager>();
			Assert.False(second.Config.IsSound);
			Assert.True(second.Config.IsPush);
			Assert.True(second.Stage[1].IsReleased);
			Assert.True(second.Stage[2].IsClear);
			Assert.Equal(5, second.Stage[2].RetryCount);
			UnityEngine.Object.DestroyImmediate(second.gameObject);
		}
	}
}
