// The start: plays the part of the Unity player. It registers the game's scenes, loads Start, then
// runs the commands typed on standard input until the input ends or the game quits.
using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Scenes.Boot();
		string line;
		while (!Host.HasQuit && (line = Console.ReadLine()) != null)
		{
			try
			{
				Commands.Run(line);
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is InvalidCastException)
			{
				Console.WriteLine("? " + line + ": " + e.Message);
			}
		}
	}
}
