/*
 * Shared string keys, two seven-entry enemy tables whose index 0 is zero, and four in-app product
 * SKU strings.
 */
using UnityEngine;

public class kw {

	public static string coin = "Coin";
	public static string towerState = "towerState";
	public static string sun = "Sun";
	public static string tower = "Tower";
	public static string isFirst = "isFirst";
	public static string endlessLevel = "endlessLevel";
	public static float[] enemy_speed = { 0, 50, 50, 75, 50, 100, 75 };
	public static int[] enemy_state2 = { 0, 0, 4, 3, 5, 6, 5 };

    public static string SKU1 = "com.valriro.memevsrage.1";
	public static string SKU5 = "com.valriro.memevsrage.5";
	public static string SKU20 = "com.valriro.memevsrage.20";
	public static string SKU50 = "com.valriro.memevsrage.50";
}
