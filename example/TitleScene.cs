/*
 * Builds the title scene: a canvas, audio, a gamepad manager with two binding groups, and a title
 * screen with a players slider and text, a flashing title and buttons that start a small, medium
 * or large game, open the editor, show the privacy policy or exit. The screen manager gets the
 * bindings and the slider, and the buttons call its handlers directly.
 */
using FENSANOR.Lib;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The title scene: players slider, map sizes, gamepad bindings and a flashing title.
    /// </summary>
    public static class TitleScene
    {
        public static void Build()
        {
            Transform ui = Example.Build.Canvas("Canvas").transform;
            Example.Build.Audio(null);

            GameObject go = Example.Build.Obj("GamePadManager", null);
            GamePadManager pad = go.AddComponent<GamePadManager>();
            pad.platform = GamePadManager.Platform.XBOX360;
            pad.hThresh = 0.5f;
            pad.vThresh = 0.5f;

            GamePadBindings bind = go.AddComponent<GamePadBindings>();
            bind.active = true;
            // Players range from 2 to 8, lowered with L1 and raised with R1.
            bind.group.Add(new GamePadBindGroup { name = "Players", index = 2, min = 2, max = 8, button_dec = ButtonEnum.L1, button_inc = ButtonEnum.R1 });
            // Map size from 0 to 2 matches the arguments 0, 1 and 2 passed by the three start
            // buttons.
            bind.group.Add(new GamePadBindGroup { name = "Map Size", index = 0, min = 0, max = 2, button_dec = ButtonEnum.DPAD_LEFT, button_inc = ButtonEnum.DPAD_RIGHT, button_select = ButtonEnum.BUTTON_DOWN });

            GameObject screen = Example.Build.Screen("Title Screen", ui);
            TitleScreenManager title = screen.AddComponent<TitleScreenManager>();
            // Must name a scene registered in Program, here the game scene.
            title.testScene = "Game";
            title.gp_bind = bind;
            title.imageBackground = screen.GetComponent<UnityEngine.UI.Image>();
            title.textPlayers = Example.Build.Tmp("Players Text", screen.transform, 960, 700, "2 Players");
            title.sliderPlayers = Example.Build.Slider("Players", screen.transform, 960, 640, 1, 8, title.Players_Changed);
            // Set to 2 so it agrees with the 2 Players text given just above.
            title.sliderPlayers.value = 2;

            DOTextFlash flash = Example.Build.Panel("Title", screen.transform, 960, 950, 800, 100, false).AddComponent<DOTextFlash>();
            flash.textTMPro = flash.gameObject.AddComponent<TMPro.TextMeshProUGUI>();
            flash.textTMPro.text = "Hex Regions";
            flash.color = new Color[] { Color.white, Color.yellow, Color.red };
            // One duration per color: three steps of 0.5 each.
            flash.duration = new float[] { 0.5f, 0.5f, 0.5f };

            // Each lambda passes its size index: 0 small, 1 medium, 2 large.
            Example.Build.Button("Start Small", screen.transform, 660, 500, () => title.Start_Click(0));
            Example.Build.Button("Start Medium", screen.transform, 960, 500, () => title.Start_Click(1));
            Example.Build.Button("Start Large", screen.transform, 1260, 500, () => title.Start_Click(2));
            Example.Build.Button("Edit", screen.transform, 760, 300, title.Edit_Click);
            Example.Build.Button("Privacy Policy", screen.transform, 1160, 300, title.PrivacyPolicy);
            Example.Build.Button("Exit", screen.transform, 960, 150, title.Exit_Click);
        }
    }
}
