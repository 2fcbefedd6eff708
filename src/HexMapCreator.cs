using UnityEngine;

/// <summary>
/// Builds a mapSizeX by mapSizeY grid of hex cells from one prefab at Start, centred on x = 0.
/// </summary>
public class HexMapCreator : MonoBehaviour {

	//The X size of the map
	public int mapSizeX = 10;

	//The Y size of the map
	public int mapSizeY = 10;

	//To define how much space to add on each cell
	public float shift_x = 1.5f;

	//To define how much space to add on each cell
	public float shift_y = 1.0f;


	//This will store all our instantiated hex cells
	public Transform hexContainer;

	//The prefab hex cell
	public GameObject goHex;

    // Use this for initialization
    void Start () {

		//The main loops which create our grid
		Vector3 basepos = new Vector3(-(mapSizeX * shift_x / 2), 0, 0);
		// Running counter so each cell gets a distinct name in creation order.
		int index = 0;
		for (int y = 0; y < mapSizeY; y++)
		{
			for (int x = 0; x < mapSizeX; x++)
			{

				//instantiating the hex and assigning it to our hexContainer variable
				var hex = Instantiate(goHex);

				// Names run from zero upward, row by row, so a 10 by 10 map ends at HexBase (99).
				hex.name = "HexBase (" + index++ + ")";
                //Finding x and z position using x, y and predefined shift values
                hex.tag = "Hex";
                // Odd columns sit shift_y lower on z so the hexes interlock; with shift_y 1,
                // column 1 of row 0 is at z = -1 and row 1 starts at z = -2.
                hex.transform.position = new Vector3(
					basepos.x + x*shift_x,
					basepos.y,
					basepos.z - y*(shift_y*2) - ((x%2)==0 ? 0 : shift_y));

				//Assigning the parent for the hex
				hex.transform.SetParent(hexContainer);
			}
		}
	}
    
    // Update is called once per frame
    void Update () {
	    
		
	}
}
