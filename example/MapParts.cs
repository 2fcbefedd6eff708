/*
 * Builds the map machinery shared by the game and editor scenes and returns the EditManager that
 * ties it together. It registers the Hex layer first so the hex base can be placed on it, gives
 * that base six border markers before making it a prefab, and creates the map, hex-creator and hex
 * managers, the region and card prefabs and a region list. The hexes container is made once on
 * EditManager and given to HexMapCreator, so both work on the same transform.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// What the game and the editor scenes share: the hex grid, the map containers, the region
    /// and card prefabs and the map files.
    /// </summary>
    public static class MapParts
    {
        /// <summary>
        /// Width and height of the grid in hexes; also gives maxHex of 144.
        /// </summary>
        public const int Size = 12;
        public const int HexLayer = 8;

        /// <summary>
        /// The map ids' files: ids 0 to 3 small, 4 to 7 medium, 8 large.
        /// </summary>
        public static TextAsset[] MapFiles()
        {
            // One slot per map id, 0 to 8, matching maxMapID.
            TextAsset[] maps = new TextAsset[9];
            for (int i = 0; i < maps.Length; i++)
            {
                // Ids share files by size: 0 to 3 read 0.txt, 4 to 7 read 4.txt and 8 reads 8.txt,
                // so id 5 loads 4.txt from Resources/Maps under the program's base directory.
                string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Maps", (i < 4 ? 0 : i < 8 ? 4 : 8) + ".txt");
                // A missing file leaves its slot null instead of throwing.
                if (File.Exists(path)) maps[i] = new TextAsset(File.ReadAllText(path));
            }
            return maps;
        }

        public static EditManager Make(bool editing, GameObject mainCamera, Transform ui)
        {
            // Has to run before the hex base is put on this layer.
            Engine.AddLayer("Hex", HexLayer);

            GameObject go = Build.Obj("MapManager", null);
            MapManager map = go.AddComponent<MapManager>();
            map.mapFile = MapFiles();
            map.width = Size;
            map.height = Size;
            map.maxMapID = 8;

            GameObject hex = Build.Solid("HexBase", null, Vector3.zero, new Vector3(1.5f, 0.2f, 2f), HexLayer, "Hex");
            // one edge each way: up, up right, down right, down, down left, up left
            float[] x = { 0, 0.6f, 0.6f, 0, -0.6f, -0.6f };
            float[] z = { 1, 0.5f, -0.5f, -1, -0.5f, 0.5f };
            for (int i = 0; i < 6; i++)
            {
                // Markers are named Border_0 to Border_5 in the order of the arrays, all at height
                // 0.1.
                Build.World("Border_" + i, hex.transform, new Vector3(x[i], 0.1f, z[i]));
            }
            go = Build.Obj("HexMapCreator", null);
            HexMapCreator creator = go.AddComponent<HexMapCreator>();
            creator.mapSizeX = Size;
            creator.mapSizeY = Size;
            // The prefab is made after the borders are attached, so it is given the hex with them.
            creator.goHex = Engine.Prefab(hex);

            go = Build.Obj("HexManager", null);
            HexManager hexManager = go.AddComponent<HexManager>();
            hexManager.hexBaseHeight = 0.2f;
            // Step between stacked unit models; Region.UpdateRegion places the nth model n times
            // this above the capital.
            hexManager.diceHeight = 0.3f;

            GameObject region = Build.Obj("Region", null);
            // The child must stay named Dice: Region skips that child when it collects its hex
            // renderers.
            region.AddComponent<Region>().diceContainer = Build.Obj("Dice", region.transform);

            GameObject card = Build.Panel("Card", null, 0, 0, 300, 60, false);
            Build.Panel("Background", card.transform, 0, 0, 300, 60);
            Build.Panel("Color", card.transform, -130, 0, 30, 30);
            Build.Tmp("Text", card.transform, 20, 0);

            go = Build.Obj("EditManager", null);
            EditManager edit = go.AddComponent<EditManager>();
            edit.editing = editing;
            edit.mapContainer = Build.Obj("Map", null).transform;
            edit.hexContainer = Build.Obj("Hexes", null).transform;
            edit.oceanContainer = Build.Obj("Ocean", null).transform;
            creator.hexContainer = edit.hexContainer;
            edit.emptyRegion = Engine.Prefab(region);
            edit.pfCard = Engine.Prefab(card);
            // One slot per grid cell, 12 times 12.
            edit.maxHex = Size * Size;
            edit.mainCamera = mainCamera;
            edit.moveSpeed = 10;
            edit.texHex = new Texture("Hex");
            edit.texOcean = new Texture("Ocean");
            edit.texCapital = new Texture("Capital");
            edit.texOn = new Texture("Region On");
            edit.texOff = new Texture("Region Off");

            GameObject list = Build.Panel("Region List", ui, 1680, 700, 400, 500, false);
            ItemListManager items = list.AddComponent<ItemListManager>();
            items.content = Build.Panel("Content", list.transform, 1680, 900, 300, 60, false).transform;
            items.itemHeight = 70;
            // ItemListManager reads this slider's value every frame as the index of the first item
            // shown, so its change action has nothing to do.
            items.iSlider = Build.Slider("Region Scroll", list.transform, 1680, 420, 0, 0, () => { });
            // A click on a list item sets itemID first, then calls EditManager.OnItemClicked.
            items.eventOnItemClicked = Build.Event(edit.OnItemClicked);
            edit.itemListRegions = items;
            return edit;
        }
    }
}
