/*
 * Drives the Tester scene through Harness command scripts and checks the log, text and transform
 * lines it writes. Each Run returns the output of its script, while Harness.output is the buffer
 * its first test also searches. Probe hooks into the frame loop to record a button image's colour
 * once per frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class TesterTests
    {
        /// <summary>
        /// Records the button image colour in Update once per frame, so the test sees the pressed
        /// tint followed by the released colour.
        /// </summary>
        class Probe : MonoBehaviour
        {
            public Image image;
            public List<Color> seen = new List<Color>();
            void Update() { seen.Add(image.color); }
        }

        [Fact]
        public void MouseCanvasListAndScreensShowTheirValues()
        {
            Harness.Start("Tester");
            string o = Harness.Run("wait 0.1\n");
            // Checks against all of Harness.output, not only what this Run returned.
            o = Harness.output.ToString();
            Assert.Contains("[log] screen space : True\n[log] ref res : (1920.00, 1080.00)\n[log] count : 3\n[log] after count : 2\n", o);
            Assert.Contains("[text] Canvas/Tester Screen/Tester Text = \"value : x\"", o);
            Assert.Contains("[text] Canvas/Slider Screen/Slider Value = \"0\"", o);

            o = Harness.Run("drag 200 100\n");
            Assert.Contains("[log] Down\n[log] Drag\n", o);
            // A drag must produce Down and Drag but never count as a click.
            Assert.DoesNotContain("Click", o);
            // 1160, 640 is the centre (960, 540) of the 1920 by 1080 reference resolution offset
            // by the drag of 200, 100.
            Assert.Equal(new Vector3(1160, 640, 0), Harness.Find<Transform>("Cursor").position);

            Assert.Contains("[log] Down\n[log] Click\n", Harness.Run("press Slider Screen\n"));
            Assert.Contains("[text] Canvas/Slider Screen/Slider Value = \"7\"", Harness.Run("slide Test Slider 7\n"));
        }

        [Fact]
        public void ButtonAndCheckUnderThePointer()
        {
            Harness.Start("Tester");
            Harness.Run("wait 0.1\n");
            Image image = Harness.Find<Image>("Test Button");
            Probe probe = new GameObject("Probe").AddComponent<Probe>();
            probe.image = image;
            string o = Harness.Run("press Test Button\n");
            Assert.Contains("[log] Test Button event\n[text] Canvas/Tester Screen/Tester Text = \"Test Button : down\"", o);
            Assert.Contains("[text] Canvas/Tester Screen/Tester Text = \"Test Button : click\"", o);
            // Exactly two frames are recorded: the pressed grey 180 tint, then white after
            // release.
            Assert.Equal(new Color[] { new Color32(180, 180, 180, 255), Color.white }, probe.seen);

            Image box = Harness.Find<Image>("Test Check");
            // Each press toggles the check, and the sprite swaps between Check On and Check Off to
            // match.
            Assert.Contains("[log] Test Check True", Harness.Run("press Test Check\n"));
            Assert.Equal("Check On", box.sprite.name);
            Assert.Contains("[log] Test Check False", Harness.Run("press Test Check\n"));
            Assert.Equal("Check Off", box.sprite.name);
        }
    }
}
