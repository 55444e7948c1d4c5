using System;

namespace Host
{
	/// <summary>
	/// The example host: loads the hangar and reads one command a line from standard input until it
	/// ends; each command's output goes to standard output, the engine's log to standard error.
	/// </summary>
	public static class Program
	{
		public static void Main()
		{
			Session session = new Session();
			Console.WriteLine("hangar loaded; type screen, objects, click <text>|<n>, slide <n> <value>, touch <x> <y>, release, wait <seconds>");
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				string output = session.Execute(line);
				if (output.Length > 0) Console.WriteLine(output);
			}
		}
	}
}
