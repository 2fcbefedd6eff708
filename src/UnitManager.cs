/*
 * Holds per-type unit tables in one static instance. Types and colours are int constants, and each
 * table has typeCount+1 = 4 slots so it lines up with unitName, whose last entry is null; index a
 * table with a UnitType value such as Tank = 2.
 */
using UnityEngine;

public class UnitManager : MonoBehaviour
{
  public static UnitManager instance;
  public static class UnitColor { public static int White = 0; public static int Blue = 1; public static int Red = 2; };
  public static class UnitType { public static int Infantry = 0; public static int Artillary = 1; public static int Tank = 2; };
  public const int typeCount = 3;

  public static string[] unitName = new string[] 
  { 
    "INF",                         // 0
    "ART",                         // 1
    "TNK",                         // 2
    null
  };

  public GameObject[] goUnit = new GameObject[typeCount+1];
  public int[] attackValue = new int[typeCount+1];
  public int[] unitPrice = new int[typeCount+1];
  public int[] defendValue = new int[typeCount+1];

  void Awake() { instance = this; }
}
