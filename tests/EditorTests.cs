/*
 * Drives the map editor scene through Harness text commands and checks the scene graph, the
 * component state and the text each run returns. Each test starts the Editor scene with
 * Harness.Start and waits 0.2 s before acting. Harness.Run takes newline-separated commands such
 * as press, click, slide, hold and wait, and returns what the run logged in forms like [text] path
 * = "value" and [log] message. Saved maps go to Application.persistentDataPath, and the last test
 * compares them with the shipped copies.
 */
using System.IO;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class EditorTests
    {
        static Transform Obj(string path) { return Harness.Find<Transform>(path); }

        /// <summary>
        /// Card k is the region list entry of Region (k); the tests read green (0, 1, 0) as the
        /// selected region and red (1, 0, 0) as any other.
        /// </summary>
        static Color Card(int k) { return Obj("Region (" + k + ") Board/Background").GetComponent<Image>().color; }

        [Fact]
        public void GridAndRegionListAddRemovePick()
        {
            Harness.Start("Editor");
            Harness.Run("wait 0.2\n");
            Assert.Equal(144, Obj("/Hexes").childCount);
            // The 144 hexes are numbered from 0, so the last one is HexBase (143).
            Assert.Equal("HexBase (143)", Obj("/Hexes").GetChild(143).name);
            string o = Harness.Run("press Add Region\npress Add Region\n");
            Assert.EndsWith("[text] Region (0) Board/Text = \"Region (0) Board [ 0] \"\n[text] Region (1) Board/Text = \"Region (1) Board [ 0] \"\n", o);
            Assert.Equal(new Color(0, 1, 0), Card(0));
            Harness.Run("press Region (1) Board\n");
            Assert.Equal(new Color(1, 0, 0), Card(0));
            Assert.Equal(new Color(0, 1, 0), Card(1));
            // Remove Region drops the selected Region (1), which leaves one region under /Map and
            // one card in the list.
            Harness.Run("press Remove Region\nwait 0.1\n");
            Assert.Equal(1, Obj("/Map").childCount);
            Assert.Equal(1, Obj("Region List/Content").childCount);
        }

        [Fact]
        public void EditModesPaintInTheEditAreaAndWasdMovesTheCamera()
        {
            Harness.Start("Editor");
            Harness.Run("wait 0.2\npress Add Region\n");
            // The first click adds hex 13 to the just-added Region (0), so its count is 1; in
            // Capital mode the second click makes that hex the capital and gives it the Capital
            // texture.
            string o = Harness.Run("click HexBase (13)\npress Capital\nclick HexBase (13)\n");
            Assert.Contains("Region (0) Board [ 1] ", o);
            Assert.Contains("[text] Canvas/Function = \"Capital\"", o);
            Assert.Equal("HexBase (13)", Obj("/Map/Region (0)").GetComponent<Region>().capital.name);
            Assert.Equal("Capital", Obj("HexBase (13)").GetComponent<MeshRenderer>().material.GetTexture("_MainTex").name);
            // The template around hex 50 raises the count from 1 to 8 and moves the capital to hex
            // 50.
            Assert.Contains("Region (0) Board [ 8] ", Harness.Run("press Region Template 0\nclick HexBase (50)\n"));
            Assert.Equal("HexBase (50)", Obj("/Map/Region (0)").GetComponent<Region>().capital.name);
            Assert.Contains("Region (0) Board [ 7] ", Harness.Run("press Remove Hex\nclick HexBase (13)\n"));
            Assert.Equal("Hexes", Obj("HexBase (13)").parent.name);
            Harness.Run("press Ocean\nclick HexBase (100)\n");
            Assert.Equal("Ocean", Obj("HexBase (100)").parent.name);
            // on the left edge the template takes no hex from the right end of another row
            Assert.Contains("Region (0) Board [ 12] ", Harness.Run("press Region Template 0\nclick HexBase (96)\n"));
            // The count goes from 7 to 12, so the template added five hexes, and 95, at the right
            // end of the row before, stays under Hexes.
            Assert.Equal("Hexes", Obj("HexBase (95)").parent.name);
            // nor is a region there a neighbour
            Harness.Run("press Add Region\npress Region (1) Board\npress Add Hex\nclick HexBase (95)\n");
            Assert.DoesNotContain("Region (1)", Obj("/Map/Region (0)").GetComponent<Region>().regionBorders);

            Transform cam = Obj("Main Camera");
            Harness.Run("hold A\nwait 1\nrelease A\nhold W\nwait 1\nrelease W\n");
            Assert.InRange(cam.position.x, -11.2f, -10.7f);
            Assert.InRange(cam.position.z, -1.5f, -1f);
            // hex 11 is now right of the edit area, under the region list
            Harness.Run("press Add Hex\nclick HexBase (11)\n");
            Assert.Equal("Hexes", Obj("HexBase (11)").parent.name);
        }

        [Fact]
        public void FileSliderSaveAndLoad()
        {
            Harness.Start("Editor");
            // Map 8 is a shipped file: 16 regions, 32 ocean hexes, and 7 hexes shown on the last
            // card.
            string o = Harness.Run("wait 0.2\nslide File Slider 8\npress Load\nwait 0.5\n");
            Assert.Contains("[text] Canvas/File = \"8\"", o);
            Assert.Contains("[text] Region (15) Board/Text = \"Region (15) Board [ 7] \"", o);
            Assert.Equal(16, Obj("/Map").childCount);
            Assert.Equal(32, Obj("/Ocean").childCount);
            // an empty region is left out of the file, header included
            Harness.Run("press Add Region\nslide File Slider 3\npress Save\n");
            string map = File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Resources", "Maps", "8.txt"));
            // The added Region (16) has no hexes, so the slot 3 file must read exactly like the
            // shipped 8.txt.
            Assert.Equal(map, File.ReadAllText(Path.Combine(Application.persistentDataPath, "3.txt")));
            // a region with hexes and no capital: nothing is written
            o = Harness.Run("press Region (16) Board\npress Add Hex\nclick HexBase (100)\npress Save\n");
            Assert.Contains("[log] Save Error", o);
            Assert.Equal(map, File.ReadAllText(Path.Combine(Application.persistentDataPath, "3.txt")));

            // the saved map 3 is read back, not the shipped 9-region map
            Harness.Run("press Load\nwait 0.5\n");
            Assert.Equal(16, Obj("/Map").childCount);
            // a map with fewer regions than its header is read as far as it goes, and the load ends
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "4.txt"), "00000001\n");
            Assert.Contains("[log] Map Error", Harness.Run("slide File Slider 4\npress Load\nwait 0.5\n"));
            Assert.False(EditManager.instance.loading);
            // The Game scene reads MapID from PlayerPrefs, so setting it to 3 before the scene
            // switch starts the game on the 16-region map saved above.
            PlayerPrefs.SetInt(GameManager.Prefs.MapID, 3);
            Harness.Run("scene Game\nwait 2.5\n");
            Assert.Equal(16, Region.GetAllRegions().Length);
            Assert.True(Commands.Find("PurchaseScreen").activeSelf);
        }
    }
}
