using System;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Starts the app and reads commands, one a line, from standard input (../shared/host.md).
	/// </summary>
	public static class Program
	{
		public static void Main()
		{
			SceneBuilder.Start();
			string line;
			while ((line = Console.ReadLine()) != null && Commands.Run(line)) { }
			if (line == null)
			{
				PlayerLoop.Quit();
			}
		}
	}
}
