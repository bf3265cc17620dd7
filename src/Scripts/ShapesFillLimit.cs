/*
 * Maps a shape ID string to fill limits. getMaxFill returns a fraction from a fixed table, or 1.0
 * for any ID not listed, and getMinFill returns 0 for every ID.
 */
using UnityEngine;

public static class ShapesFillLimit {
	public static float getMaxFill(string shapeID)
	{
		switch(shapeID)
		{
		case "0000":return   0.91f;
		case "0001":return   0.55f;
		case "0002":return   0.95f;
		case "0003":return   0.63f;
		case "0004":return   0.93f;
		case "0006":return   0.96f;
		case "0007":return   0.63f;
		case "0008":return   0.6f;
		case "0009":return   0.46f;
		case "0013":return   0.51f;
		case "0014":return   0.96f;
		case "0018":return   1.00f;
		default:return 1.00f;
		}
	}

	public static float getMinFill(string shapeID)
	{
		switch(shapeID)
		{
		default:return 0;
		}
	}
}
