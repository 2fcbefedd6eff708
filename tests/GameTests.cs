/*
 * Plays the Game scene through Harness commands and direct edits of live state, checking the
 * returned log and the fields of the managers' instances. Tests begin with StartGame, which fixes
 * the seed, the player count and the map, and most then press Purchase Done to reach the board.
 * Several overwrite owners and unit counts after that, so the computer's turn or the win check
 * runs on a planted board. The deal depends on the seed, as the seed 5 test notes.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The game scene, driven by typed commands on the small map with two players.
    /// </summary>
    public class GameTests
    {
        static void StartGame(int players = 2, int mapID = 0, int seed = 3)
        {
            // The prefs are written before LoadScene because the scene reads the player count and
            // the map as it starts; the 2.5 s wait lets the opening finish, so the purchase screen
            // is up when the test begins.
            Harness.Fresh(seed);
            PlayerPrefs.SetInt(GameManager.Prefs.PlayerCount, players);
            PlayerPrefs.SetInt(GameManager.Prefs.MapID, mapID);
            Engine.LoadScene("Game");
            Harness.Run("wait 2.5");
        }

        static List<Region> Regions(int owner)
        {
            return Region.GetOwnedRegions(owner).ConvertAll(g => g.GetComponent<Region>());
        }

        static Region Named(string name)
        {
            return GameObject.Find(name).GetComponent<Region>();
        }

        /// <summary>
        /// An own region and a bordering region of the given owner.
        /// </summary>
        static Region[] Pair(int neighbourOwner)
        {
            // regionBorders holds region names, which Named resolves. The first match in scan
            // order wins, and null comes back when there is none, which callers index without a
            // check.
            foreach (Region r in Regions(0))
            {
                foreach (string n in r.regionBorders)
                {
                    if (Named(n).playerID == neighbourOwner) return new[] { r, Named(n) };
                }
            }
            return null;
        }

        /// <summary>
        /// Owners and infantry by region index.
        /// </summary>
        static void Deal(int[] owner, int[] inf)
        {
            // Both arrays are indexed in GetAllRegions order and must be at least as long as the
            // board (9 regions on the default map). Slot 0 is infantry, and the other two unit
            // slots are emptied.
            GameObject[] all = Region.GetAllRegions();
            for (int i = 0; i < all.Length; i++)
            {
                Region r = all[i].GetComponent<Region>();
                r.playerID = owner[i];
                r.unit[0].count = inf[i];
                r.unit[1].count = r.unit[2].count = 0;
            }
        }

        static string Click(Region r)
        {
            // A region is picked by clicking its capital hex, and the returned text is what that
            // click logged.
            return Harness.Run("click " + r.capital.name);
        }

        [Fact]
        public void StartUpSharesTheSavedMapAndOpensTheFirstTurn()
        {
            StartGame(3, 4);
            string log = Harness.output.ToString();
            // With 3 players only the fourth flag, Flag 3, is hidden; flags 0 to 2 stay.
            Assert.Contains("[hide] Canvas/PlayerDisplayScreen/Flags/Flag 3", log);
            Assert.DoesNotContain("Flag 2", log);
            // Map 4 has 12 regions, dealt evenly: 4 each for the 3 players.
            Assert.Equal(12, Region.GetAllRegions().Length);
            for (int p = 0; p < 3; p++)
            {
                Assert.Equal(4, Region.Controlled(p));
                Assert.All(Regions(p), r => Assert.True(r.UnitPower() > 0 && r.regionBorders.Count > 0));
            }
            // the black cover stays until the first turn is set, then the fade canvas clears
            Assert.InRange(log.IndexOf("[hide] Canvas/BlackScreen"), log.IndexOf("Points = \"8\""), log.IndexOf("[hide] FadeScreen"));
            Vector3 strongest = Region.GetStrongestRegion(0).GetComponent<Region>().capital.position;
            // The camera starts 8 above and 9 behind the capital of player 0's strongest region.
            Assert.Equal(strongest + new Vector3(0, 8, -9), Camera.main.transform.position);
            Assert.Contains("[text] Canvas/PurchaseScreen/Points = \"8\"", log);
            Assert.True(Commands.Find("PurchaseScreen").activeSelf);
        }

        [Fact]
        public void PurchaseWithinThePointsThenDone()
        {
            StartGame();
            int points = GameManager.instance.productionPoints[0];
            Assert.InRange(points, 8, 10);
            // Two tanks take 8 points, 4 each, as the check below shows, so the 0 to 2 points left
            // are too few for ART, and its Bought text never appears.
            string log = Harness.Run("press Buy TNK\npress Buy TNK\npress Buy ART\npress Purchase Help\npress Purchase Help Close");
            Assert.Contains("TNK Bought = \"2\"", log);
            Assert.DoesNotContain("ART Bought", log);
            Assert.Contains("Points = \"" + (points - 8) + "\"", log);
            Assert.Contains("[show] Canvas/PurchaseScreen/PurchaseHelpScreen", log);
            Assert.Contains("[hide] Canvas/PurchaseScreen/PurchaseHelpScreen", log);
            // UnitsRemaining counts the units bought by the player whose turn it is: 2 for player
            // 0 and 0 for player 1. The turn is set back before Done.
            Assert.Equal(2, PurchaseScreenManager.instance.UnitsRemaining());
            GameManager.instance.playerTurn = 1;
            Assert.Equal(0, PurchaseScreenManager.instance.UnitsRemaining());
            GameManager.instance.playerTurn = 0;
            log = Harness.Run("press Purchase Done");
            Assert.Contains("[hide] Canvas/PurchaseScreen", log);
            Assert.Contains("[show] Canvas/MainOverlay", log);
            Assert.False(UI.inPurchase);
        }

        [Fact]
        public void AttackABorderingEnemyRegion()
        {
            StartGame();
            Harness.Run("press Purchase Done\nwait 0.1");
            Region[] pair = Pair(1);
            Region attacker = pair[0], defender = pair[1];
            // A click on an enemy region with nothing selected is ignored. Clicking the own region
            // toggles between Select Target and Select Region, so the third click selects it again
            // before the defender is clicked.
            Assert.DoesNotContain("Select Target", Click(defender));
            Assert.Contains("Your Turn : Select Target", Click(attacker));
            Assert.Contains("Your Turn : Select Region", Click(attacker));
            Click(attacker);
            int before = attacker.UnitPower() + defender.UnitPower();
            // The 4 s wait covers the four battle phases and the closing of the battle screen.
            string log = Click(defender) + Harness.Run("wait 4");
            Assert.Contains("[show] Canvas/BattleScreen", log);
            Assert.Contains("[audio] Dice Roll", log);
            foreach (string phase in new[] { "Battle", "Attacker Rolls", "Defender Rolls", "Losses" })
            {
                Assert.Contains("Battle Message = \"" + phase + "\"", log);
            }
            Assert.Contains("[hide] Canvas/BattleScreen", log);
            // Either the defender was taken or the attacker has no moveable units left, and the
            // combined power of both can only fall.
            Assert.True(defender.playerID == 0 || attacker.Moveable() == 0);
            Assert.True(attacker.UnitPower() + defender.UnitPower() <= before);
            Assert.Equal(InputManager.InputState.SelectRegion, InputManager.instance.ioState);
        }

        [Fact]
        public void MoveUnitsToABorderingOwnRegion()
        {
            StartGame();
            Harness.Run("press Purchase Done\nwait 0.1");
            Region[] pair = Pair(0);
            Region from = pair[0], to = pair[1];
            // Two extra infantry are added so that the slide to 2 is possible.
            from.AddDice(UnitManager.UnitType.Infantry, 2);
            int moveable = from.Moveable(UnitManager.UnitType.Infantry), target = to.unit[0].count;
            Click(from);
            string log = Click(to) + Harness.Run("wait 0.1\nslide Move INF 2");
            Assert.Contains("[show] Canvas/MoveUnitScreen", log);
            // For example, with 3 moveable infantry and 1 in the target, the screen shows 1 and 3
            // after the slide.
            Assert.Contains("From/INF/Text = \"" + (moveable - 2) + "\"", log);
            Assert.Contains("To/INF/Text = \"" + (target + 2) + "\"", log);
            Assert.Contains("From/INF/Text = \"" + moveable + "\"", Harness.Run("press Move Clear"));
            Assert.Contains("From/INF/Text = \"0\"", Harness.Run("press Move All"));
            // ART and TNK are set to 0 so only one infantry moves, and to.unit[0].moved records
            // it.
            Harness.Run("slide Move INF 1\nslide Move ART 0\nslide Move TNK 0\npress Move Done");
            Assert.Equal(target + 1, to.unit[0].count);
            Assert.Equal(1, to.unit[0].moved);
            Assert.False(UI.inMove);
        }

        [Fact]
        public void ShiftClickAddsATank()
        {
            StartGame();
            // The shift key is held before the click, which then adds a tank instead of selecting
            // the region.
            Harness.Run("press Purchase Done\nwait 0.1\nhold LeftShift");
            Region own = Regions(0)[0];
            int tanks = own.unit[UnitManager.UnitType.Tank].count;
            Click(own);
            Assert.Equal(tanks + 1, own.unit[UnitManager.UnitType.Tank].count);
            Assert.Equal(InputManager.InputState.SelectRegion, InputManager.instance.ioState);
        }

        [Fact]
        public void EndTurnPlacesUnitsThenTheComputerPlays()
        {
            // with seed 5 an own region lies under the End Turn button
            StartGame(seed: 5);
            // The two INF bought below cost 2 points each, so points is what stays unspent.
            int points = GameManager.instance.productionPoints[0] - 4;
            Harness.Run("press Buy INF\npress Buy INF\npress Purchase Done");
            Region own = Regions(0)[0];
            int inf = own.unit[0].count;
            // With 2 units unplaced, neither Place End Turn nor the INF click changes anything, as
            // the check on UnitsRemaining shows.
            string log = Harness.Run("press End Turn\nwait 0.5\npress Place End Turn\nclick INF");
            Assert.Contains("[show] Canvas/PlaceUnitsScreen", log);
            Assert.Equal(2, PurchaseScreenManager.instance.UnitsRemaining());
            Assert.True(Commands.Find("PlaceUnitsScreen").activeSelf);
            // Each click on the own region places one infantry there.
            Click(own);
            Click(own);
            Assert.Equal(inf + 2, own.unit[0].count);
            Vector3 flag0 = Commands.Find("Flag 0").transform.position;
            log = Harness.Run("press Place End Turn\nwait 0.2");
            Assert.Contains("[hide] Canvas/PlaceUnitsScreen", log);
            Assert.Contains("AI Message = \"AI-Player 1\"", log);
            // The flag border moves to the computer player's flag while it plays.
            Assert.Equal(Commands.Find("Flag 1").transform.position, Commands.Find("Flag Border").transform.position);
            log = Harness.Run("wait 40");
            Assert.Equal(0, GameManager.instance.playerTurn);
            Assert.Contains("[show] Canvas/PurchaseScreen", log);
            Assert.Equal(flag0, Commands.Find("Flag Border").transform.position);
            // Income is 2 points per controlled region, added to the unspent points. For example,
            // 9 points at the start leave 5 after the two INF, and 4 regions make that 5 + 8 = 13.
            Assert.Equal(points + 2 * Region.Controlled(0), GameManager.instance.productionPoints[0]);
        }

        [Fact]
        public void AComputerPlayerWithOneRegionPlacesWhatItBought()
        {
            StartGame();
            Harness.Run("press Purchase Done");
            Region last = Regions(1)[0];
            // Every region goes to player 0 except one, which keeps one infantry for player 1, who
            // also has 0 saved points.
            foreach (GameObject g in Region.GetAllRegions()) g.GetComponent<Region>().playerID = 0;
            last.playerID = 1;
            last.unit[0].count = 1;
            last.unit[1].count = last.unit[2].count = 0;
            GameManager.instance.productionPoints[1] = 0;
            Harness.Run("press End Turn\nwait 10");
            Assert.Equal(0, GameManager.instance.playerTurn);
            Assert.Equal(0, PurchaseScreenManager.instance.unitsPurchased[1, 0]);
            // Power 2, with nothing left in unitsPurchased[1, 0], shows that what the computer
            // bought went to its only region.
            Assert.Equal(2, last.UnitPower());
        }

        [Fact]
        public void TheComputerWaitsForEachBattleToEnd()
        {
            StartGame();
            Harness.Run("press Purchase Done");
            // Longer phases make any overlap between two battles show up in the log order.
            BattleScreenManager.instance.phaseTime = 3;
            // the computer's two corners of the 3 x 3 map each face weaker defended regions
            Deal(new[] { 1, 0, 0, 0, 0, 0, 0, 0, 1 }, new[] { 3, 2, 2, 2, 2, 2, 2, 2, 3 });
            string log = Harness.Run("press End Turn\nwait 45");
            string[] phases = { "Battle", "Attacker Rolls", "Defender Rolls", "Losses" };
            MatchCollection shown = Regex.Matches(log, "Battle Message = \"([^\"]+)\"");
            // Two battles give 8 messages, and the i % 4 check fails if the second battle starts
            // before the first one's Losses.
            Assert.Equal(8, shown.Count);
            for (int i = 0; i < 8; i++) Assert.Equal(phases[i % 4], shown[i].Groups[1].Value);
            Assert.Equal(0, GameManager.instance.playerTurn);
        }

        [Fact]
        public void UnitsGatheredIntoARegionStayWhenItSendsItsOwnOn()
        {
            StartGame();
            Harness.Run("press Purchase Done");
            // Region (0) sends two to (1), which sends on toward the strong Region (5)
            Deal(new[] { 1, 1, 1, 1, 1, 0, 0, 0, 0 }, new[] { 3, 1, 1, 1, 1, 9, 1, 1, 1 });
            UnitManager.instance.unitPrice[0] = 100; // and buys nothing
            Harness.Run("press End Turn\nwait 10");
            Assert.Equal(0, GameManager.instance.playerTurn);
            // The 3 is the 1 infantry dealt to Region (1) plus the 2 sent from Region (0).
            Assert.Equal(3, Named("Region (1)").unit[0].count);
        }

        [Fact]
        public void WinnerAndLoserScreens()
        {
            StartGame();
            Harness.Run("press Purchase Done");
            foreach (GameObject g in Region.GetAllRegions()) g.GetComponent<Region>().playerID = 0;
            // Player 0 owns every region, so it wins as soon as the turn ends.
            string log = Harness.Run("press End Turn");
            Assert.Contains("[show] Canvas/WinnerScreen", log);
            Assert.Contains("[audio] Fireworks", log);
            // a new deal on the same map, not the finished board, faded in by the kept fade screen
            BlackScreenManager fade = BlackScreenManager.instance;
            log = Harness.Run("press WinnerScreen Play Again\nwait 2.5");
            // The fade manager outlives the scene reload as the same instance.
            Assert.Same(fade, BlackScreenManager.instance);
            Assert.Contains("[scene] Game", log);
            Assert.Equal(9, Region.GetAllRegions().Length);
            // A fresh deal splits the 9 regions again instead of keeping player 0's full board.
            Assert.True(Region.Controlled(0) >= 4 && Region.Controlled(1) >= 4);
            Assert.True(Commands.Find("PurchaseScreen").activeSelf);

            // This time every region goes to player 1, so ending the turn brings up the loser
            // screen.
            foreach (GameObject g in Region.GetAllRegions()) g.GetComponent<Region>().playerID = 1;
            log = Harness.Run("press Purchase Done\npress End Turn\nwait 5");
            Assert.Contains("[show] Canvas/LoserScreen", log);
            Assert.Contains("[audio] Explosion", log);
            Assert.Contains("[scene] Title", Harness.Run("press LoserScreen Exit"));
        }

        [Fact]
        public void PauseMenuSavesDragSettings()
        {
            StartGame();
            Harness.Run("press Purchase Done");
            string log = Harness.Run("press Menu\nslide Drag Threshold 12\nslide Drag Speed 3");
            Assert.Contains("[show] Canvas/PauseScreen", log);
            Assert.Equal(InputManager.InputState.Paused, InputManager.instance.ioState);
            Assert.Contains("Drag Threshold Value = \"12\"", log);
            // The slider value 3 reaches InputManager directly, and the threshold is found stored
            // under Prefs.DragThresh once Resume has been pressed.
            Assert.Equal(3, (int)InputManager.instance.dragSpeed);
            Harness.Run("press Resume");
            Assert.Equal(InputManager.InputState.SelectRegion, InputManager.instance.ioState);
            Assert.Equal(12, PlayerPrefs.GetInt(GameManager.Prefs.DragThresh));
            Harness.Run("scene Game\nwait 0.5");
            // Reloading the scene reads the stored threshold back into both the input manager and
            // the slider.
            Assert.Equal(12, InputManager.instance.mio.dragThresh);
            Assert.Equal(12, GameManager.instance.sliderDragThresh.value);
            // The 2 s wait lets the reloaded scene's opening finish before Purchase Done is
            // pressed.
            Assert.Contains("[scene] Title", Harness.Run("wait 2\npress Purchase Done\npress Menu\npress Exit To Title"));
        }

        [Fact]
        public void HelpPagesHoldTheGame()
        {
            StartGame();
            Harness.Run("press Purchase Done");
            string log = Harness.Run("press Help");
            Assert.Contains("[show] Canvas/HelpScreen", log);
            Assert.True(UI.inHelp);
            // While help is open, End Turn and region clicks do nothing: the turn stays with
            // player 0 and no region gets selected.
            Harness.Run("press End Turn");
            Assert.Equal(0, GameManager.instance.playerTurn);
            Assert.False(Commands.Find("PlaceUnitsScreen").activeSelf || Commands.Find("AIScreen").activeSelf);
            Click(Regions(0)[0]);
            Assert.Equal(InputManager.InputState.SelectRegion, InputManager.instance.ioState);
            // Three Next presses reach page 2 and then close the screen.
            log = Harness.Run("press Help Next\npress Help Next\npress Help Next");
            Assert.Contains("[show] Canvas/HelpScreen/Help Page 2", log);
            Assert.Contains("[hide] Canvas/HelpScreen", log);
            Assert.False(UI.inHelp);
            // Help does not open during another player's turn.
            GameManager.instance.playerTurn = 1;
            Assert.DoesNotContain("[show] Canvas/HelpScreen", Harness.Run("press Help"));
        }

        [Fact]
        public void CameraPansWithinBoundsAndLetterboxes()
        {
            StartGame();
            Harness.Run("press Purchase Done\nwait 0.1");
            Transform cam = Camera.main.transform;
            float z = cam.position.z;
            Harness.Run("hold W\nwait 0.5\nrelease W");
            // Half a second of W moves the camera about 5 units forward, which is about 10 units
            // per second.
            Assert.InRange(cam.position.z, z + 4.5f, z + 5.5f);
            Harness.Run("hold A\nhold S\nwait 3\nrelease A\nrelease S");
            // Three seconds of A and S run into the pan limits, which stop the camera at x -10 and
            // z -35.
            Assert.Equal(new Vector3(-10, 8, -35), cam.position);
            float x = cam.position.x;
            Harness.Run("drag -100 0");
            // Dragging 100 pixels to the left moves the camera to the right, and the drag is not
            // taken as a click.
            Assert.True(cam.position.x > x);
            Assert.Equal(InputManager.InputState.SelectRegion, InputManager.instance.ioState);
            Harness.Run("screen 1440 1080");
            // On a 1440 x 1080 screen the camera keeps the full width and 0.75 of the height,
            // which is the height of a 16:9 picture 1440 wide (810 / 1080 = 0.75). That leaves
            // bars of 0.125 above and below.
            Assert.Equal(new Rect(0, 0.125f, 1, 0.75f), Camera.main.rect);
        }
    }
}
