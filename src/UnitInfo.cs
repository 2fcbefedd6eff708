/// <summary>
/// Plain data holder with two integer fields, count and moved.
/// </summary>
public class UnitInfo
{
  public int count;
  public int moved;
}
