// Stand-in for the ads plugin's UM_AdManager: no ad network is reached. It keeps which banners were
// created (ids 1, 2, ...) and which are on screen, and prints a line when a banner shows or hides.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UM_AdManager : SA_Singleton<UM_AdManager>
{
	private readonly List<bool> onScreen = new List<bool>();

	public bool IsInited { get; private set; }

	public void Init() => IsInited = true;

	public int CreateAdBanner(TextAnchor anchor)
	{
		onScreen.Add(false);
		return onScreen.Count;
	}

	public bool IsBannerOnScreen(int id) => Exists(id) && onScreen[id - 1];

	public void ShowBanner(int id) => SetOnScreen(id, true);

	public void HideBanner(int id) => SetOnScreen(id, false);

	private bool Exists(int id) => id >= 1 && id <= onScreen.Count;

	private void SetOnScreen(int id, bool show)
	{
		if (!Exists(id) || onScreen[id - 1] == show) return;
		onScreen[id - 1] = show;
		Console.WriteLine("Banner " + id + (show ? " shown" : " hidden"));
	}
}
