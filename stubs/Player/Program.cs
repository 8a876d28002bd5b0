// Stand-in for the Unity player: builds the first scene, then runs frames and takes one command a line from standard
// input (see README.md for the commands).
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		// Unlike the Unity player, which loads the first scene of its build and reads input
		// devices, this loop builds scenes from code and drives frames and input from commands
		// read on standard input.
		Scenes.Register();
		Host.LoadScene(Scenes.First);
		Host.Frames(1);
		string line;
		while (!Host.Quit && (line = Console.ReadLine()) != null)
		{
			int hash = line.IndexOf('#');
			if (hash >= 0)
				line = line.Substring(0, hash);
			line = line.Trim();
			if (line.Length == 0)
				continue;
			int space = line.IndexOf(' ');
			string cmd = space < 0 ? line : line.Substring(0, space);
			string arg = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
			switch (cmd)
			{
				case "frames": Host.Frames(int.Parse(arg)); break;
				case "key": Host.Key(arg); Host.Frames(1); break;
				case "hold": Host.Hold(arg); break;
				case "release": Host.Release(arg); break;
				case "mouse":
					string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
					Host.Mouse(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
					break;
				case "down": Host.MouseDown(); Host.Frames(1); break;
				case "up": Host.MouseUp(); Host.Frames(1); break;
				case "click": Host.Click(arg); Host.Frames(2); break;
				case "type": Host.Type(arg); Host.Frames(1); break;
				case "slide": Host.Slide(float.Parse(arg, CultureInfo.InvariantCulture)); Host.Frames(1); break;
				case "screen": foreach (string l in Host.Screen()) Console.WriteLine(l); break;
				case "objects": foreach (string l in Host.Objects()) Console.WriteLine(l); break;
				case "quit": Application.Quit(); Host.Frames(1); break;
				default: Console.WriteLine("unknown command: " + cmd); break;
			}
		}
		if (!Host.Quit)
		{
			Application.Quit();
			Host.Frames(1);
		}
		return 0;
	}
}
