// Shared by the service stand-ins (ads, analytics, native bridge, Play Games, Android): prints
// what a phone would show or send as one line on standard output.
using System;

namespace UnityEngine
{
	//=================================================================================
	// One printed line per call that a person would see or that leaves the phone
	//=================================================================================
	internal static class ServiceLog
	{
		/// <summary>
		/// Prints the line; line breaks in game texts are written as \n so it stays one line.
		/// </summary>
		public static void Print(string line)
		{
			Console.WriteLine(line.Replace("\r", string.Empty).Replace("\n", "\\n"));
		}

		/// <summary>
		/// A margin array as "left,top,right,bottom".
		/// </summary>
		public static string Margin(int[] margin)
		{
			return margin == null ? string.Empty : string.Join(",", margin);
		}
	}
}
