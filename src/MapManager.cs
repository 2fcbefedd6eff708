/*
 * Works on a hex grid of scene objects named "HexBase (n)", with n = row * width + column, where
 * even and odd columns step to neighbours through different direction tables. SetBorders walks
 * every index, hides the border edges between hexes of one region, and records neighbouring
 * regions on each Region through AddBorder. GetHexPos turns a hex name back into column and row,
 * and GetHex finds a neighbour in one of six directions.
 */
using UnityEngine;

public class MapManager : MonoBehaviour {
    /// <summary>
    /// Row 0 holds the six (dx, dy) steps for even columns, row 1 for odd columns; dir picks the
    /// entry within a row.
    /// </summary>
    static Vector2[,] hexDir = new Vector2[,] { {new Vector2(0,-1),new Vector2(1, -1),new Vector2(1, 0),new Vector2(0, 1),new Vector2(-1, 0),new Vector2(-1,-1) },
                                        {new Vector2(0,-1), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1), new Vector2(-1, 1), new Vector2(-1, 0) } };

    public static MapManager instance;
    public TextAsset[] mapFile;
    public int width;
    public int height;
    public int maxMapID;
    void Awake() {
        instance = this;
    }
    void Start() {

    }

    void Update() {

    }

    public void SetBorders() {
        int index = 0;
        for (int x = 0; x < instance.width; x++) {
            for (int y = 0; y < instance.height; y++) {
                // The two loops only count index from 0 to width*height-1; indices with no hex
                // object are skipped but still counted.
                GameObject hex = GameObject.Find("HexBase (" + index + ")");
                if (hex != null) {
                    Region region = hex.transform.parent.gameObject.GetComponent<Region>();
                    // A hex outside any region shows all six borders.
                    if (region == null) {
                        for (int i = 0; i < 6; i++) {
                            hex.transform.Find("Border_" + i).gameObject.SetActive(true);
                        }
                        index++;
                        continue;
                    }

                    for (int i = 0; i < 6; i++) {
                        // Even or odd is taken from the hex's column, as in GetHex.
                        if (!BorderExists(region, index, (index % width % 2 == 0), i)) {
                            hex.transform.Find("Border_" + i).gameObject.SetActive(false);
                        }
                    }
                }
                index++;
            }
        }
    }

    public bool BorderExists(Region region, int index, bool even, int dir) {
        // Neighbour index = index + dx + dy*width; with width 10, index 25 and offset (1,-1) it
        // gives 16. A step off the row's edge has no neighbour.
        int dx = (even) ? (int)hexDir[0, dir].x : (int)hexDir[1, dir].x;
        if (index % width + dx < 0 || index % width + dx >= width) {
            return true;
        }
        int nIndex = (index + dx + ((even) ? (int)hexDir[0, dir].y : (int)hexDir[1, dir].y) * width);
        GameObject nHex = GameObject.Find("HexBase (" + nIndex + ")");
        if (nHex != null) {
            Region nRegion = nHex.transform.parent.gameObject.GetComponent<Region>();
            // A neighbour with no region, another owner or another region name counts as a border,
            // the last two also recorded through AddBorder; only a hex of the same region returns
            // false.
            if (nRegion == null) {
                return true;
            }

            if (region.playerID != nRegion.playerID) {
                region.AddBorder(nRegion.name);
                return true;
            }

            if (!region.name.Equals(nRegion.name)) {
                region.AddBorder(nRegion.name);
                return true;
            }
        }
        else {
            return true;
        }
        return false;
    }
    public Vector2 GetHexPos(string hexName) {
        string digits = "";
        bool inParens = false;
        for (int i = 0; i < hexName.Length; i++) {
            if (hexName[i] == ')') break;
            if (inParens) digits += hexName[i];
            if (hexName[i] == '(') {
                inParens = true;
            }
        }
        // Takes the digits between the first '(' and the next ')', so "HexBase (23)" with width 10
        // gives column 3, row 2.
        int index = int.Parse(digits);
        return new Vector2(index % width, index / width);
    }
    /// <summary>
    /// Finds the neighbour of (x,y) in direction dir (0 to 5); it returns null off the map's sides
    /// or when no hex has that index.
    /// </summary>
    public GameObject GetHex(int x, int y, int dir) {
        bool even = (x % 2 == 0);
        int dx = (even) ? (int)hexDir[0, dir].x : (int)hexDir[1, dir].x;
        if (x + dx < 0 || x + dx >= width) {
            return null;
        }
        int hexIndex = (y) * width + x + dx + ((even) ? (int)hexDir[0, dir].y : (int)hexDir[1, dir].y) * width;
        return GameObject.Find("HexBase (" + hexIndex + ")");
    }
}
