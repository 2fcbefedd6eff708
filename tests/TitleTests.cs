/*
 * Runs the Title scene through Harness command scripts and checks what it saves in PlayerPrefs,
 * which scene it loads, and what it logs, opens or quits. Each test restarts the scene with
 * Harness.Start, and each check loop starts the scene again. Input reaches the scene as slider,
 * press, gamepad button and axis commands.
 */
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TitleTests
    {
        [Fact]
        public void PlayersSliderShowsAndSavesAtLeastTwo()
        {
            Harness.Start("Title");
            string o = Harness.Run("wait 0.1\nslide Players 6\n");
            Assert.Contains("[text] Canvas/Title Screen/Players Text = \"6 Players\"", o);
            Assert.Equal(6, PlayerPrefs.GetInt("PlayerCount"));
            // Sliding to 1 is raised to 2 in the text, in the saved PlayerCount and in the
            // slider's own value.
            o = Harness.Run("slide Players 1\n");
            Assert.Contains("[text] Canvas/Title Screen/Players Text = \"2 Players\"", o);
            Assert.Equal(2, PlayerPrefs.GetInt("PlayerCount"));
            Assert.Equal(2, Harness.Find<ISliderH>("Players").value);
        }

        [Fact]
        public void StartSavesAMapIdOfThatSizeAndLoadsTheGame()
        {
            // Each size gives its own MapID range: Small 0 to 3, Medium 4 to 7, and Large only 8.
            foreach (var (size, lo, hi) in new[] { ("Small", 0, 3), ("Medium", 4, 7), ("Large", 8, 8) })
            {
                Harness.Start("Title");
                string o = Harness.Run("wait 0.1\npress Start " + size + "\n");
                Assert.Contains("[log] start\n[audio] Select\n[scene] Game\n", o);
                Assert.InRange(PlayerPrefs.GetInt("MapID"), lo, hi);
                // PlayerCount stays 2 because nothing in this script changes it.
                Assert.Equal(2, PlayerPrefs.GetInt("PlayerCount"));
            }
        }

        [Fact]
        public void ExitQuitsPrivacyOpensItsAddressEditLogs()
        {
            Harness.Start("Title");
            // The expected order shows the privacy address opening without a Select sound, while
            // Exit plays Select before quitting within the one-second wait.
            string o = Harness.Run("wait 0.1\npress Privacy Policy\npress Edit\npress Exit\nwait 1\n");
            Assert.Contains("[url] http://www.game-publisher.example/policy/privacy_policy.pdf\n[log] Edit Clicked\n"
                + "[audio] Select\n[log] Exit Clicked\n[quit]\n", o);
        }

        [Fact]
        public void GamePadChangesPlayersAndMapSizeAndStarts()
        {
            Harness.Start("Title", 2);
            // Button 7 reads as R1 and button 6 as L1, so the player count goes from 2 to 3, then
            // 4, then back to 3.
            string o = Harness.Run("wait 0.1\nbutton joystick 1 button 7\nbutton joystick 1 button 7\nbutton joystick 1 button 6\n");
            Assert.Contains("[log] down: (R1\n[log] playerCount 3\n", o);
            Assert.Contains("[log] down: (L1\n[log] playerCount 3\n[text] Canvas/Title Screen/Players Text = \"3 Players\"", o);
            Assert.Equal(3, PlayerPrefs.GetInt("PlayerCount"));
            // Setting axis 4 to 1 and back to 0 counts as one DPAD_RIGHT press, moving the size
            // choice to Medium; button 0 then starts, so MapID falls in 4 to 7.
            o = Harness.Run("axis joystick 1 axis 4 1\naxis joystick 1 axis 4 0\nbutton joystick 1 button 0\n");
            Assert.Contains("[log] down: (DPAD_RIGHT\n[log] down: (BUTTON_DOWN\n[log] start\n", o);
            Assert.Contains("[scene] Game", o);
            Assert.InRange(PlayerPrefs.GetInt("MapID"), 4, 7);
        }

        [Fact]
        public void TextFlashCyclesColours()
        {
            Harness.Start("Title");
            TextMeshProUGUI title = Harness.Find<TextMeshProUGUI>("Title");
            Color[] seen = new Color[4];
            for (int i = 0; i < 4; i++)
            {
                // The first sample is taken after 0.3 seconds and the rest 0.5 seconds apart,
                // catching the title colour going white, yellow, red, then white again.
                Harness.Run(i == 0 ? "wait 0.3\n" : "wait 0.5\n");
                seen[i] = title.color;
            }
            Assert.Equal(new[] { Color.white, Color.yellow, Color.red, Color.white }, seen);
        }
    }
}
