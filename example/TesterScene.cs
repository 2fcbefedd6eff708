/*
 * Builds a test scene on a camera-space canvas: mouse input with a cursor image, the test
 * managers, a text screen, a slider, a button and a check box whose actions write to Debug.Log.
 * The pieces do not depend on one another beyond sharing the canvas.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The tester scene: mouse, canvas, list and control checks.
    /// </summary>
    public static class TesterScene
    {
        public static void Build()
        {
            Canvas canvas = Example.Build.Canvas("Canvas");
            canvas.renderMode = RenderMode.ScreenSpaceCamera;
            // A ScreenSpaceCamera canvas renders through worldCamera, so the camera is created
            // here and assigned at once.
            canvas.worldCamera = Example.Build.Camera("Main Camera", null, new Vector3(0, 0, -10), Vector3.zero, -1);
            canvas.gameObject.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1920, 1080);
            Transform ui = canvas.transform;

            GameObject go = Example.Build.Obj("Mouse", null);
            MouseIO mio = go.AddComponent<MouseIO>();
            mio.canvas = canvas;
            mio.dragThresh = 5;
            MouseTest test = go.AddComponent<MouseTest>();
            test.mio = mio;
            test.imageCursor = Example.Build.Panel("Cursor", ui, 100, 100, 20, 20).GetComponent<Image>();
            // Keeps the cursor image out of UI raycasts, so it never blocks the control under the
            // pointer.
            test.imageCursor.raycastTarget = false;

            go = Example.Build.Obj("Tester", null);
            go.AddComponent<UITestManager>().c = canvas;
            go.AddComponent<ListTestClass>();
            go.AddComponent<ListTester>();
            // Tester gets an empty region array since this scene builds no map.
            go.AddComponent<Tester>().regions = new Region[0];

            TesterScreenManager screen = Example.Build.Panel("Tester Screen", ui, 960, 1000, 800, 60, false).AddComponent<TesterScreenManager>();
            screen.text = Example.Build.Tmp("Tester Text", screen.transform, 960, 1000);
            screen.value = "value";

            MouseInSSC ssc = Example.Build.Panel("Slider Screen", ui, 960, 800, 800, 60, false).AddComponent<MouseInSSC>();
            // The action reads ssc.slider when it runs, after the assignment has completed.
            ssc.slider = Example.Build.Slider("Test Slider", ssc.transform, 960, 800, 0, 10, () => Debug.Log("slider " + ssc.slider.value));
            ssc.value = Example.Build.Txt("Slider Value", ssc.transform, 1300, 800);

            IButton button = Example.Build.Button("Test Button", ui, 760, 500, () => Debug.Log("Test Button event"));
            button.GetComponent<Image>().color = Color.white;

            ICheck check = Example.Build.Panel("Test Check", ui, 1160, 500, 60, 60).AddComponent<ICheck>();
            check.checkBox = check.GetComponent<Image>();
            check.imageOff = new Sprite("Check Off");
            check.imageOn = new Sprite("Check On");
            check.checkOn = false;
            // Reads checkOn when the event is raised, so the log shows the value at that moment.
            check.eventOnChange = Example.Build.Event(() => Debug.Log("Test Check " + check.checkOn));
        }
    }
}
