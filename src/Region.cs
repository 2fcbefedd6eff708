/*
 * Holds one map region's state: its owner, unit counts and moves per type, capital, bordering
 * region names, acted flag and movement points, and draws its units as stacked models. The static
 * helpers rebuild the region list from EditManager's map container on every call, so they see
 * regions added or removed at once and return them in child order. Borders are kept as object
 * names and resolved with GameObject.Find, so each name must belong to an active object carrying a
 * Region. Colour and texture changes touch every child except the one named Dice.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A region of the map: its hexes are its children, beside one child named "Dice" that holds the
/// models of its units. All regions are the Region objects in EditManager's map container.
/// </summary>
public class Region : MonoBehaviour
{
	/// <summary>
	/// Starts at -1, so an owner query matches a new region only when asked for -1.
	/// </summary>
	public int playerID = -1;
	/// <summary>
	/// One entry per unit type plus one more, each a fresh UnitInfo so regions never share counts.
	/// </summary>
	public UnitInfo[] unit = NewUnits();
	public Transform capital;
	public GameObject diceContainer;
	public List<string> regionBorders = new List<string>();
	public bool acted;
	public int mp;

	public static Color colorOn = Color.yellow;
	public static Color colorOff = Color.white;

	static UnitInfo[] NewUnits()
	{
		UnitInfo[] units = new UnitInfo[UnitManager.typeCount + 1];
		for(int i=0;i<units.Length;i++)
		{
			units[i] = new UnitInfo();
		}
		return units;
	}

	static List<Region> All()
	{
		List<Region> list = new List<Region>();
		Transform container = EditManager.instance.mapContainer;
		for(int i=0;i<container.childCount;i++)
		{
			// Only direct children with a Region component are kept; other children are skipped.
			Region region = container.GetChild(i).GetComponent<Region>();
			if(region != null) list.Add(region);
		}
		return list;
	}

	public static GameObject[] GetAllRegions()
	{
		return All().ConvertAll(r => r.gameObject).ToArray();
	}

	public static List<GameObject> GetOwnedRegions(int playerID)
	{
		return All().FindAll(r => r.playerID == playerID).ConvertAll(r => r.gameObject);
	}

	public static List<GameObject> GetActedRegions(int playerID)
	{
		return All().FindAll(r => r.playerID == playerID && r.acted).ConvertAll(r => r.gameObject);
	}

	public static int Controlled(int playerID)
	{
		return GetOwnedRegions(playerID).Count;
	}

	public static GameObject GetStrongestRegion(int playerID)
	{
		Region strongest = null;
		foreach(Region r in All())
		{
			// Strict greater-than keeps the first region in child order on a tie; a player with no
			// regions gets null.
			if(r.playerID == playerID && (strongest == null || r.UnitPower() > strongest.UnitPower()))
			{
				strongest = r;
			}
		}
		return strongest == null ? null : strongest.gameObject;
	}

	public static void SetAllColorOff()
	{
		foreach(Region r in All()) r.SetColor(colorOff);
	}

	/// <summary>
	/// With clearMoved, every unit can move again (a new turn).
	/// </summary>
	public static void ClearActed(bool clearMoved)
	{
		foreach(Region r in All())
		{
			r.acted = false;
			if(clearMoved)
			{
				// Without clearMoved only the acted flags reset and moved counts carry over.
				foreach(UnitInfo u in r.unit) u.moved = 0;
			}
		}
	}

	public static void ResetMP()
	{
		foreach(Region r in All()) r.mp = 0;
	}

	public static void UpdateOwnedRegions(int playerID)
	{
		foreach(Region r in All())
		{
			if(r.playerID == playerID) r.UpdateRegion(r.acted);
		}
	}

	public int UnitPower()
	{
		int n = 0;
		// Counts units regardless of type; UnitTotalValue weights them by attack value.
		foreach(UnitInfo u in unit) n += u.count;
		return n;
	}

	public int UnitTotalValue()
	{
		int n = 0;
		// attackValue needs an entry for every unit slot.
		for(int i=0;i<unit.Length;i++) n += unit[i].count * UnitManager.instance.attackValue[i];
		return n;
	}

	public int Moveable(int type)
	{
		return unit[type].count - unit[type].moved;
	}

	public int Moveable()
	{
		int n = 0;
		for(int i=0;i<unit.Length;i++) n += Moveable(i);
		return n;
	}

	public int Moved()
	{
		int n = 0;
		foreach(UnitInfo u in unit) n += u.moved;
		return n;
	}

	public int MoveableTotel()
	{
		int n = 0;
		// Weights movable units by attack value: 3 units of a type with attack 2, one of them
		// moved, add 2 times 2, so 4.
		for(int i=0;i<unit.Length;i++) n += Moveable(i) * UnitManager.instance.attackValue[i];
		return n;
	}

	public void AddDice(int type, int count)
	{
		unit[type].count += count;
	}

	public void AddBorder(string name)
	{
		// Keeps names unique, so a border added twice is stored once.
		if(!isBordering(name)) regionBorders.Add(name);
	}

	public bool isBordering(string name)
	{
		return regionBorders.Contains(name);
	}

	Region EnemyBorder(int sign)
	{
		foreach(string name in regionBorders)
		{
			Region r = GameObject.Find(name).GetComponent<Region>();
			// Returns the first enemy neighbour weaker (sign -1) or stronger (sign 1) by unit
			// count; one of equal power has sign 0 and is never returned. With 5 units here, a
			// neighbour with 3 gives sign -1.
			if(r.playerID != playerID && System.Math.Sign(r.UnitPower() - UnitPower()) == sign) return r;
		}
		return null;
	}

	public Region WeakEnemyBorder()
	{
		return EnemyBorder(-1);
	}

	public Region StrongEnemyBorder()
	{
		return EnemyBorder(1);
	}

	/// <summary>
	/// Bordering regions of the same owner get one less mp at each step; none is lowered.
	/// </summary>
	public void SpreadMP()
	{
		foreach(string name in regionBorders)
		{
			Region r = GameObject.Find(name).GetComponent<Region>();
			// Raises a same-owner neighbour to one below this mp and recurses from it, so mp 3
			// sets neighbours to 2 and theirs to 1; the check ends the recursion once a neighbour
			// already holds that much.
			if(r.playerID == playerID && r.mp < mp - 1)
			{
				r.mp = mp - 1;
				r.SpreadMP();
			}
		}
	}

	List<MeshRenderer> Hexes()
	{
		List<MeshRenderer> list = new List<MeshRenderer>();
		for(int i=0;i<transform.childCount;i++)
		{
			Transform t = transform.GetChild(i);
			// Every child but Dice must carry a MeshRenderer.
			if(t.name != "Dice") list.Add(t.GetComponent<MeshRenderer>());
		}
		return list;
	}

	public void SetTexture(int playerID)
	{
		// playerID must be a valid index into texRegion.
		SetTexture(GameManager.instance.texRegion[playerID]);
	}

	public void SetTexture(Texture texture)
	{
		// Renderer.material gives each hex its own material instance, so the change does not reach
		// other objects sharing the material.
		foreach(MeshRenderer m in Hexes()) m.material.SetTexture("_MainTex", texture);
	}

	public void SetColor(Color color)
	{
		foreach(MeshRenderer m in Hexes()) m.material.color = color;
	}

	/// <summary>
	/// Shows one model per unit, stacked at the capital; acted units are greyed.
	/// </summary>
	public void UpdateRegion(bool acted = false)
	{
		ClearRegion();
		diceContainer.transform.position = capital.position;
		int n = 0;
		for(int type=0;type<unit.Length;type++)
		{
			for(int i=0;i<unit[type].count;i++)
			{
				GameObject model = Instantiate(UnitManager.instance.goUnit[type]);
				model.transform.SetParent(diceContainer.transform);
				// n runs across all types, so models form one column: two of type 0 and one of
				// type 1 with diceHeight 0.3 sit at 0, 0.3 and 0.6 above the capital.
				model.transform.position = capital.position + new Vector3(0, n++ * HexManager.instance.diceHeight, 0);
				model.GetComponent<MeshRenderer>().material.color = acted ? Color.gray : Color.white;
			}
		}
	}

	public void ClearRegion()
	{
		for(int i=0;i<diceContainer.transform.childCount;i++)
		{
			// Destroy takes effect at the end of the frame, so childCount stays steady during the
			// loop and every child is reached.
			Destroy(diceContainer.transform.GetChild(i).gameObject);
		}
	}
}
