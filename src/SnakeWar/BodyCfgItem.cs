/*
 * Serializable row holding one body profile, kept in BodyConfig.items; Sizeall, Bspeed and Aspeed
 * are per-entry float arrays.
 */
using System;

namespace SnakeWar;

[Serializable]
public class BodyCfgItem
{
	public int id;

	public int body;

	public int food;

	public float judge;

	public float safe;

	public int weight1;

	public int weight2;

	public int weight3;

	public float attach;

	public float cd;

	public float[] Sizeall;

	public float[] Bspeed;

	public float[] Aspeed;

	/// <summary>
	/// Leaves every field at zero or null.
	/// </summary>
	public BodyCfgItem()
	{
	}

	// The built-in profile used when BodyConfig has no items.
	public BodyCfgItem(float[] Sizeall, float[] Bspeed, float[] Aspeed)
	{
		// Keeps the caller's arrays by reference, so later changes to them show here.
		this.Sizeall = Sizeall;
		this.Bspeed = Bspeed;
		this.Aspeed = Aspeed;
		// id is not set here and stays 0.
		body = 300;
		food = 10;
		judge = 3f;
		safe = 2f;
		weight1 = 5;
		weight2 = 2;
		weight3 = 3;
		attach = 0.3f;
		cd = 5f;
	}
}
