using System;

namespace SnakeWar;

/// <summary>
/// Serializable lets Unity store this inside BodyConfig. Renaming a field loses its saved values.
/// </summary>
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
}
