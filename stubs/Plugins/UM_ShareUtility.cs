// Stand-in for the share plugin's UM_ShareUtility: nothing is posted; the link and the picture's
// size are printed.
using System;
using UnityEngine;

public static class UM_ShareUtility
{
	public static void FacebookShare(string caption, Texture2D texture)
	{
		Console.WriteLine("Share " + caption + " with a " + texture.width + "x" + texture.height + " picture");
	}
}
