/*
 * Holds one shared, static ad identifier, starting at zero, which GameController passes when
 * hiding the banner.
 */
using UnityEngine;

public static class Advertisement
{
	public static int adid = 0;
}
