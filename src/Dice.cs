using UnityEngine;

/// <summary>
/// Random whole numbers; both ends are included, so Roll(1, 6) is a die.
/// </summary>
public class Dice
{
	public static int Roll(int min, int max)
	{
		return Random.Range(min, max + 1);
	}
}
