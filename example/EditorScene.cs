/*
 * Assembles the map-editor scene: a top-down camera, the overlay canvas, and the map parts from
 * MapParts.Make in editor mode. It then wires that EditManager's texts, file slider, status screen
 * and buttons to the manager's handlers.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The map editor: the grid seen from above, the region list, edit modes, file slider, save
    /// and load.
    /// </summary>
    public static class EditorScene
    {
        public static void Build()
        {
            // Pitched 90 degrees, the camera looks straight down from height 30, and its mask of
            // -1 renders every layer, UI included.
            Camera cam = Example.Build.Camera("Main Camera", null, new Vector3(-0.75f, 30, -11.5f), new Vector3(90, 0, 0), -1);
            cam.gameObject.tag = "MainCamera";
            Transform ui = Example.Build.Canvas("Canvas").transform;
            EditManager edit = MapParts.Make(true, cam.gameObject, ui);

            // An imaged panel over the left 1440 pixels, so the pointer counts as over UI anywhere
            // above the map view.
            Example.Build.Panel("EditArea", ui, 720, 540, 1440, 1080);
            edit.textFunction = Example.Build.Txt("Function", ui, 1680, 1040, "Add Hex");
            edit.textFile = Example.Build.Txt("File", ui, 1800, 360, "0");
            edit.iSliderFile = Example.Build.Slider("File Slider", ui, 1620, 360, 0, 8, edit.File_Changed);
            edit.StatusScreen = Example.Build.Panel("StatusScreen", ui, 960, 540, 600, 200);
            edit.textStatus = Example.Build.Txt("Status", edit.StatusScreen.transform, 960, 540, "Loading");
            edit.StatusScreen.SetActive(false);

            string[] modes = { "Add Hex", "Remove Hex", "Capital", "Ocean", "Region Template 0" };
            for (int i = 0; i < modes.Length; i++)
            {
                // Copied on each pass so each lambda keeps its own index; capturing i would give
                // every button the final value 5.
                int value = i;
                // Two columns at x 1560 and 1800, with rows 70 pixels apart going down: mode 4
                // (Region Template 0) lands at (1560, 160).
                Example.Build.Button(modes[i], ui, 1560 + 240 * (i % 2), 300 - 70 * (i / 2), () => edit.SetEditValue(value));
            }
            Example.Build.Button("Add Region", ui, 1560, 980, edit.AddRegion);
            Example.Build.Button("Remove Region", ui, 1800, 980, edit.RemoveRegion);
            Example.Build.Button("Save", ui, 1560, 60, edit.Save);
            Example.Build.Button("Load", ui, 1800, 60, edit.Load);
        }
    }
}
