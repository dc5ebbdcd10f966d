// Runs the game's scene and reads the device's input from standard input, one command a line:
// wait S, tap X Y, drag X1 Y1 X2 Y2, back, show (screen pixels, see the README).
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main ()
	{
		Scene scene = new Scene ();
		string line;
		while (!Application.isQuit && (line = Console.ReadLine ()) != null) {
			string[] words = line.Split (new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words [0].StartsWith ("#"))
				continue;
			float[] n = Array.ConvertAll (words, w => float.TryParse (w, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : 0);
			switch (words [0]) {
			case "wait":
				scene.Wait (n [1]);
				break;
			case "tap":
				scene.Tap (n [1], n [2]);
				break;
			case "drag":
				scene.Drag (n [1], n [2], n [3], n [4]);
				break;
			case "back":
				scene.Back ();
				break;
			case "show":
				Console.Write (scene.Show ());
				break;
			default:
				Console.WriteLine ("unknown command: " + line);
				break;
			}
		}
	}
}
