// dotnet run --project host: starts Kingdom Crossing at the splash scene and reads commands from standard input.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	const string Help = "commands: wait N | tap | swipe up|down|left|right | key NAME | click BUTTON | tap3d OBJECT | show | load SCENE | quit";

	public static int Main(string[] args)
	{
		HostGame.Boot();
		HostGame.Start();
		Console.WriteLine(Help);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Splits into at most two parts, the command and the rest, so "click Play Button"
			// keeps "Play Button" as one argument; a blank line gives no words and is skipped.
			string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			string arg = words.Length > 1 ? words[1].Trim() : "";
			try
			{
				switch (words[0].ToLowerInvariant())
				{
					// The number is parsed with the invariant culture, so "0.5" reads the same in
					// every locale; a malformed number throws FormatException, caught below.
					case "wait": HostGame.Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
					case "tap": HostGame.Tap(); break;
					case "swipe": HostGame.Swipe(arg.ToLowerInvariant()); break;
					case "key": HostGame.Key(arg); break;
					case "click": HostGame.Click(arg); break;
					case "tap3d": HostGame.Tap3D(arg); break;
					case "show": Console.Write(HostGame.Show()); break;
					case "load": EngineHost.LoadScene(arg); break;
					case "quit": return 0;
					default: Console.WriteLine(Help); break;
				}
			}
			catch (Exception e) when (e is ArgumentException || e is FormatException)
			{
				Console.WriteLine(e.Message);
			}
			// Checked after every command, even one whose error was caught.
			if (EngineHost.QuitCalled)
			{
				Console.WriteLine("the game quit");
				return 0;
			}
		}
		// End of input exits with 0, as quit does.
		return 0;
	}
}
