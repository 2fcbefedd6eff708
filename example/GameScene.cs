/*
 * Assembles the playing scene in dependency order: camera, MouseIO and its canvas, InputManager,
 * the map from MapParts.Make in game mode, then GameManager, UnitManager, audio, AI, and UIManager
 * with one builder per screen. Each builder creates its screen under the shared canvas, attaches
 * that screen's manager, and fills its fields with the texts, images, sliders and buttons it
 * builds. Button actions are wired straight to manager methods. Which screens start visible is
 * decided here: some are hidden inside their builders and six more in the closing loop. The units
 * array fixes the INF, ART, TNK order that every per-unit array and layout follows.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Example
{
    /// <summary>
    /// The game: map, camera, managers and every screen, hidden or shown as the scene holds them.
    /// </summary>
    public static class GameScene
    {
        static readonly string[] units = { "INF", "ART", "TNK" };

        public static void Build()
        {
            // Bit 5 is the UI layer that Build.Panel puts on every UI object; ~uiMask lets the
            // main camera draw all other layers, which keeps PlaceUnitsScreen's layer-5 unit icons
            // out of the map view.
            const int uiMask = 1 << 5;
            Camera cam = Example.Build.Camera("Main Camera", null, new Vector3(0, 8, -9), new Vector3(41.6f, 0, 0), ~uiMask);
            cam.gameObject.tag = "MainCamera";
            cam.gameObject.AddComponent<CameraAspectRatio>();

            // MouseIO comes before InputManager and the Canvas's screens, so a click is read in the frame it is made.
            GameObject go = Example.Build.Obj("MouseIO", null);
            MouseIO mio = go.AddComponent<MouseIO>();

            Canvas canvas = Example.Build.Canvas("Canvas");
            Transform ui = canvas.transform;
            // MouseIO exists before the canvas, so its canvas reference is filled in here.
            mio.canvas = canvas;

            go = Example.Build.Obj("InputManager", null);
            InputManager input = go.AddComponent<InputManager>();
            input.mainCamera = cam.gameObject;
            input.mio = mio;
            input.cameraMoveSpeed = 10;
            input.dragBaseSpeed = 0.01f;
            input.cameraBoundsX = new Vector2(-10, 10);
            input.cameraBoundsZ = new Vector2(-35, 0);

            EditManager edit = MapParts.Make(false, cam.gameObject, ui);
            // The region list is hidden in play.
            edit.itemListRegions.gameObject.SetActive(false);

            go = Example.Build.Obj("GameManager", null);
            GameManager game = go.AddComponent<GameManager>();
            game.cameraMain = cam;
            game.goMapContainer = edit.mapContainer.gameObject;
            // Textures, sprites and colours each have eight entries, the same count as
            // PlayerDisplay's flag panels.
            game.texRegion = Example.Build.Textures("Player", 8);
            game.spriteRegion = Example.Build.Sprites("Player", 8);
            game.colorRegion = new Color[] { Color.red, Color.blue, Color.green, Color.yellow, new Color(0, 1, 1), new Color(1, 0, 1), Color.white, Color.gray };
            game.startDice = 8;
            game.ProdPointsMultiplier = 2;

            go = Example.Build.Obj("UnitManager", null);
            UnitManager unit = go.AddComponent<UnitManager>();
            for (int i = 0; i < 3; i++)
            {
                // Each unit type's template is a 0.3-unit Solid on layer 0, handed to
                // Engine.Prefab, and stored in goUnit in units order.
                unit.goUnit[i] = Engine.Prefab(Example.Build.Solid(units[i], null, Vector3.zero, new Vector3(0.3f, 0.3f, 0.3f), 0, units[i]));
            }
            // Indexes 0 to 2 follow the units order, so ART attacks 4, defends 3 and costs 3; each
            // array also has a fourth entry of 0.
            unit.attackValue = new int[] { 3, 4, 5, 0 };
            unit.defendValue = new int[] { 4, 3, 2, 0 };
            unit.unitPrice = new int[] { 2, 3, 4, 0 };

            Example.Build.Audio(null);
            Example.Build.Obj("AIManager", null).AddComponent<AIManager>();

            UIManager uim = Example.Build.Obj("UIManager", null).AddComponent<UIManager>();
            // PlayerDisplay is built first because MainOverlay's Help button needs the
            // HelpScreenManager that PlayerDisplay attaches.
            uim.PlayerDisplayScreen = PlayerDisplay(ui);
            uim.MainOverlay = MainOverlay(ui, game, uim.PlayerDisplayScreen.GetComponent<HelpScreenManager>());
            // Purchase returns its screen and fills PurchaseHelpScreen through the out parameter.
            uim.PurchaseScreen = Purchase(ui, out uim.PurchaseHelpScreen);
            uim.PlaceUnitsScreen = PlaceUnits(ui, cam, mio);
            uim.MoveUnitScreen = MoveUnits(ui);
            uim.BattleScreen = Battle(ui);
            uim.AIScreen = AIScreen(ui);
            uim.PauseScreen = Pause(ui, game);
            uim.WinnerScreen = Ending(ui, "WinnerScreen", "Fireworks", true);
            uim.LoserScreen = Ending(ui, "LoserScreen", "Explosion", false);
            uim.MainMenu = Example.Build.Screen("MainMenu", ui);
            uim.MainMenu.AddComponent<MainMenuManager>();
            uim.MainMenu.SetActive(false);
            // an opaque cover while the map loads; the fade from black is a canvas of its own
            uim.BlackScreen = Example.Build.Screen("BlackScreen", ui);
            // As the last screen created on this canvas it is the last sibling, which Unity UI
            // draws above the others, and its black Image also takes the pointer.
            uim.BlackScreen.GetComponent<Image>().color = Color.black;
            Fade();
            // inactive at load: each gets its Awake when UIManager.Start first shows it
            foreach (GameObject screen in new GameObject[] { uim.PurchaseScreen, uim.PlaceUnitsScreen, uim.MoveUnitScreen, uim.BattleScreen, uim.AIScreen, uim.PauseScreen })
            {
                screen.SetActive(false);
            }
        }

        static GameObject MainOverlay(Transform ui, GameManager game, HelpScreenManager help)
        {
            // Built without an image, so the full-screen overlay is not itself a raycast target;
            // only its buttons are.
            GameObject screen = Example.Build.Screen("MainOverlay", ui, false);
            MainOverlayManager overlay = screen.AddComponent<MainOverlayManager>();
            overlay.MessageText = Example.Build.Tmp("Message", screen.transform, 960, 1040);
            IButton menu = Example.Build.Button("Menu", screen.transform, 100, 1040, overlay.Menu);
            IButton helpButton = Example.Build.Button("Help", screen.transform, 320, 1040, help.ShowHelp);
            IButton endTurn = Example.Build.Button("End Turn", screen.transform, 1800, 60, () => game.EndTurnClick(2));
            overlay.EndTurnButton = endTurn.GetComponent<Image>();
            // All three buttons share UIManager.TAG_MAIN_OVERLAY, so they can be looked up
            // together by that tag.
            menu.gameObject.tag = UIManager.TAG_MAIN_OVERLAY;
            helpButton.gameObject.tag = UIManager.TAG_MAIN_OVERLAY;
            endTurn.gameObject.tag = UIManager.TAG_MAIN_OVERLAY;
            return screen;
        }

        static GameObject PlayerDisplay(Transform ui)
        {
            GameObject screen = Example.Build.Screen("PlayerDisplayScreen", ui, false);
            PlayerDisplayScreenManager display = screen.AddComponent<PlayerDisplayScreenManager>();
            // The flag row is a 560-wide container centred at x 1500, spanning 1220 to 1780.
            display.txStartContainer = Example.Build.Panel("Flags", screen.transform, 1500, 1040, 560, 60, false).transform;
            display.imagePlayerFlag = new Image[8];
            for (int i = 0; i < 8; i++)
            {
                // Flags sit 70 apart from x 1255: flag 0 covers 1225 to 1285 and flag 7 covers
                // 1715 to 1775, inside the container.
                Example.Build.Panel("Flag " + i, display.txStartContainer, 1255 + 70 * i, 1040, 60, 40);
            }
            // The border is 6 pixels wider and taller than a flag and starts over flag 0 at x
            // 1255, leaving a 3-pixel rim.
            display.imagePlayerFlagBorder = Example.Build.Panel("Flag Border", screen.transform, 1255, 1040, 66, 46).GetComponent<Image>();
            // Not a raycast target, so the border never blocks clicks on the flag under it.
            display.imagePlayerFlagBorder.raycastTarget = false;

            HelpScreenManager help = screen.AddComponent<HelpScreenManager>();
            display.helpScreenManager = help;
            help.inHelp = true;
            // The help screen hangs off the canvas rather than this screen, and as a full-screen
            // imaged panel it takes the pointer while shown.
            help.helpScreen = Example.Build.Screen("HelpScreen", ui);
            help.helpImage = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                help.helpImage[i] = Example.Build.Panel("Help Page " + (i + 1), help.helpScreen.transform, 960, 560, 1200, 800, false);
                Example.Build.Tmp("Help Text", help.helpImage[i].transform, 960, 560, "Help page " + (i + 1));
                help.helpImage[i].SetActive(false);
            }
            Example.Build.Button("Help Next", help.helpScreen.transform, 1500, 100, help.ShowNextHelp);
            Example.Build.Button("Help Close", help.helpScreen.transform, 420, 100, help.HideHelp);
            help.helpScreen.SetActive(false);
            return screen;
        }

        static GameObject Purchase(Transform ui, out GameObject helpScreen)
        {
            GameObject screen = Example.Build.Screen("PurchaseScreen", ui);
            PurchaseScreenManager purchase = screen.AddComponent<PurchaseScreenManager>();
            Example.Build.Tmp("Purchase Title", screen.transform, 960, 900, "Production");
            purchase.textPoints = Example.Build.Tmp("Points", screen.transform, 960, 820);
            purchase.textUnit = new TextMeshProUGUI[3];
            for (int i = 0; i < 3; i++)
            {
                int type = i;
                // type is copied on each pass so each Buy button passes its own index; rows run at
                // y 650, 550 and 450, with the bought count beside each at x 1060.
                Example.Build.Button("Buy " + units[i], screen.transform, 760, 650 - 100 * i, () => purchase.Buy(type));
                purchase.textUnit[i] = Example.Build.Tmp(units[i] + " Bought", screen.transform, 1060, 650 - 100 * i);
            }
            Example.Build.Button("Purchase Help", screen.transform, 760, 200, purchase.ShowHelp);
            Example.Build.Button("Purchase Done", screen.transform, 1160, 200, purchase.Done);
            // The help panel is a child of the purchase screen, so hiding that screen hides it
            // too; it also starts hidden itself.
            helpScreen = Example.Build.Panel("PurchaseHelpScreen", screen.transform, 960, 540, 1000, 700);
            Example.Build.Tmp("Purchase Help Text", helpScreen.transform, 960, 600, "Buy units with production points; place them when you end the turn.");
            Example.Build.Button("Purchase Help Close", helpScreen.transform, 960, 300, purchase.HideHelp);
            helpScreen.SetActive(false);
            return screen;
        }

        static GameObject PlaceUnits(Transform ui, Camera main, MouseIO mio)
        {
            // No image, so this full-screen layer does not block pointer hits on the map; only the
            // unit panel and button do.
            GameObject screen = Example.Build.Screen("PlaceUnitsScreen", ui, false);
            PlaceUnitsScreenManager place = screen.AddComponent<PlaceUnitsScreenManager>();
            place.MainCamera = main;
            place.mio = mio;
            // the unit icons lie far from the map, seen by their own camera on the UI layer
            Example.Build.Panel("Unit Panel", screen.transform, 1680, 540, 480, 540);
            // Placed far from the map at x 100 and facing +z, this camera renders only layer 5.
            place.PlaceUnitsCamera = Example.Build.Camera("PlaceUnitsCamera", screen.transform, new Vector3(100, 0, -5), Vector3.zero, 1 << 5);
            // The viewport rect is in screen fractions: at 1920 x 1080 it spans x 1440 to 1920 and
            // y 270 to 810, the same area as the Unit Panel (1680 ± 240, 540 ± 270).
            place.PlaceUnitsCamera.rect = new Rect(0.75f, 0.25f, 0.25f, 0.5f);
            place.goUnit = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                // Icons stack at y 1, 0 and -1, five units in front of this camera, on layer 5 so
                // the main camera skips them; their colliders let click reach them through
                // PlaceUnitsCamera.
                place.goUnit[i] = Example.Build.Solid(units[i], screen.transform, new Vector3(100, 1 - i, 0), new Vector3(0.8f, 0.8f, 0.8f), 5, units[i]);
                // Floating and its Text child sit one unit right of each icon and are parented to
                // it.
                GameObject floating = Example.Build.World("Floating", place.goUnit[i].transform, new Vector3(101, 1 - i, 0), 5);
                Example.Build.World("Text", floating.transform, new Vector3(101, 1 - i, 0), 5).AddComponent<TextMeshPro>();
            }
            // The marker starts one unit left of the first icon, INF at y 1.
            place.Marker = Example.Build.World("Marker", screen.transform, new Vector3(99, 1, 0), 5);
            Example.Build.Button("Place End Turn", screen.transform, 1680, 200, place.EndTurn);
            return screen;
        }

        static GameObject MoveUnits(Transform ui)
        {
            GameObject screen = Example.Build.Screen("MoveUnitScreen", ui);
            MoveUnitManager move = screen.AddComponent<MoveUnitManager>();
            // The From and To sides mirror each other at x 560 and 1360, each with a region image
            // above its unit column.
            move.RegionFromImage = Example.Build.Panel("Region From", screen.transform, 560, 800, 200, 100).GetComponent<Image>();
            move.RegionToImage = Example.Build.Panel("Region To", screen.transform, 1360, 800, 200, 100).GetComponent<Image>();
            move.goFrom = Example.Build.Panel("From", screen.transform, 560, 500, 300, 400, false);
            move.goTo = Example.Build.Panel("To", screen.transform, 1360, 500, 300, 400, false);
            ISliderH[] sliders = new ISliderH[3];
            for (int i = 0; i < 3; i++)
            {
                int type = i;
                Example.Build.Txt("Text", Example.Build.Panel(units[i], move.goFrom.transform, 560, 600 - 100 * i, 200, 60, false).transform, 560, 600 - 100 * i);
                Example.Build.Txt("Text", Example.Build.Panel(units[i], move.goTo.transform, 1360, 600 - 100 * i, 200, 60, false).transform, 1360, 600 - 100 * i);
                // Each slider starts with both bounds at 0 and reports its own unit index to
                // Unit_Changed; rows run at y 600, 500 and 400.
                sliders[i] = Example.Build.Slider("Move " + units[i], screen.transform, 960, 600 - 100 * i, 0, 0, () => move.Unit_Changed(type));
            }
            move.sliderINF = sliders[0];
            move.sliderART = sliders[1];
            move.sliderTNK = sliders[2];
            Example.Build.Button("Move Clear", screen.transform, 660, 150, move.Clear);
            Example.Build.Button("Move All", screen.transform, 960, 150, move.All);
            Example.Build.Button("Move Done", screen.transform, 1260, 150, move.Done);
            return screen;
        }

        static GameObject Battle(Transform ui)
        {
            GameObject screen = Example.Build.Screen("BattleScreen", ui, false);
            BattleScreenManager battle = screen.AddComponent<BattleScreenManager>();
            battle.phaseTime = 0.5f;
            // The display panel and the dice panel start hidden below, and the screen itself has
            // no image.
            battle.canvasUI = Example.Build.Panel("Battle Display", screen.transform, 960, 540, 1200, 800);
            battle.objectUI = Example.Build.Panel("Battle Dice", screen.transform, 960, 300, 400, 100, false);
            battle.imageColorAttacker = Example.Build.Panel("Attacker", battle.canvasUI.transform, 560, 850, 200, 80).GetComponent<Image>();
            battle.imageColorDefender = Example.Build.Panel("Defender", battle.canvasUI.transform, 1360, 850, 200, 80).GetComponent<Image>();
            battle.textMsg = Example.Build.Tmp("Battle Message", battle.canvasUI.transform, 960, 900);
            battle.textAtkRolls = new TextMeshProUGUI[3];
            battle.textAtkLosses = new TextMeshProUGUI[3];
            battle.textDefRolls = new TextMeshProUGUI[3];
            battle.textDefLosses = new TextMeshProUGUI[3];
            for (int i = 0; i < 3; i++)
            {
                // Rows are 100 apart from y 700; attacker columns sit at x 460 and 660, defender
                // columns at 1260 and 1460.
                float y = 700 - 100 * i;
                battle.textAtkRolls[i] = Example.Build.Tmp("Attacker Rolls " + units[i], battle.canvasUI.transform, 460, y);
                battle.textAtkLosses[i] = Example.Build.Tmp("Attacker Losses " + units[i], battle.canvasUI.transform, 660, y);
                battle.textDefRolls[i] = Example.Build.Tmp("Defender Rolls " + units[i], battle.canvasUI.transform, 1260, y);
                battle.textDefLosses[i] = Example.Build.Tmp("Defender Losses " + units[i], battle.canvasUI.transform, 1460, y);
            }
            battle.canvasUI.SetActive(false);
            battle.objectUI.SetActive(false);
            // The explosion template is a bare world object with no components, handed to
            // Engine.Prefab.
            battle.effectExplosion = Engine.Prefab(Example.Build.World("Explosion Effect", null, Vector3.zero));
            return screen;
        }

        static GameObject AIScreen(Transform ui)
        {
            // Unlike the other screens, this is an 800 x 300 imaged panel, and its own Image
            // serves as the background.
            GameObject screen = Example.Build.Panel("AIScreen", ui, 960, 540, 800, 300);
            AIScreenManager ai = screen.AddComponent<AIScreenManager>();
            ai.textMessege = Example.Build.Tmp("AI Message", screen.transform, 960, 580);
            ai.imageBackground = screen.GetComponent<Image>();
            ai.imageStatus = Example.Build.Panel("AI Status", screen.transform, 960, 480, 80, 80).GetComponent<Image>();
            ai.spriteAlive = new Sprite("Alive");
            ai.spriteDead = new Sprite("Dead");
            return screen;
        }

        static GameObject Pause(Transform ui, GameManager game)
        {
            GameObject screen = Example.Build.Screen("PauseScreen", ui);
            PauseScreenManager pause = screen.AddComponent<PauseScreenManager>();
            Example.Build.Tmp("Pause Title", screen.transform, 960, 900, "Paused");
            // The sliders are stored on GameManager while their changes call PauseScreenManager;
            // each starts at its lower bound of 1.
            game.sliderDragThresh = Example.Build.Slider("Drag Threshold", screen.transform, 960, 700, 1, 20, pause.OnDragThreshChange);
            pause.tmpInputValue = Example.Build.Tmp("Drag Threshold Value", screen.transform, 1300, 700);
            game.sliderDragSpeed = Example.Build.Slider("Drag Speed", screen.transform, 960, 550, 1, 10, pause.OnDragSpeecChange);
            pause.tmpMoveSpeedValue = Example.Build.Tmp("Drag Speed Value", screen.transform, 1300, 550);
            Example.Build.Button("Resume", screen.transform, 760, 300, pause.Resume);
            Example.Build.Button("Exit To Title", screen.transform, 1160, 300, pause.ExitToTitle);
            return screen;
        }

        static GameObject Ending(Transform ui, string name, string effect, bool winner)
        {
            GameObject screen = Example.Build.Screen(name, ui);
            // The screen name prefixes every button name, so Commands can tell the two screens'
            // buttons apart, as in "press WinnerScreen Play Again".
            Example.Build.Tmp(name + " Text", screen.transform, 960, 800, winner ? "You Win" : "You Lose");
            Example.Build.Panel(effect, screen.transform, 960, 560, 600, 300);
            UnityEngine.Events.UnityAction again, exit;
            // Both manager types get the Title scene name and supply the same two handlers; the
            // branches differ only in the component type.
            if (winner)
            {
                WinnerScreenManager m = screen.AddComponent<WinnerScreenManager>();
                m.toScene = "Title";
                again = m.PlayAgain;
                exit = m.Exit;
            }
            else
            {
                LoserScreenManager m = screen.AddComponent<LoserScreenManager>();
                m.toScene = "Title";
                again = m.PlayAgain;
                exit = m.Exit;
            }
            Example.Build.Button(name + " Play Again", screen.transform, 760, 200, again);
            Example.Build.Button(name + " Exit", screen.transform, 1160, 200, exit);
            // Built and then hidden, so the ending screens stay off until something shows them.
            screen.SetActive(false);
            return screen;
        }

        static void Fade()
        {
            // A canvas of its own, created last, so the fade stays apart from the main canvas's
            // screens.
            Canvas canvas = Example.Build.Canvas("FadeScreen");
            BlackScreenManager black = canvas.gameObject.AddComponent<BlackScreenManager>();
            black.canvas = canvas;
            black.fadeImage = Example.Build.Panel("Fade", canvas.transform, 960, 540, 1920, 1080).GetComponent<Image>();
            black.fadeImage.color = Color.black;
            black.fadeSpeed = 1;
        }
    }
}
