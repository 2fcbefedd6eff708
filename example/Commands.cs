/*
 * Drives the running program from a script of text commands. Run reads lines, skips blanks and #
 * comments, and hands each line to Do. Do splits off the first word and turns the command into
 * input changes, pointer events sent through the EventSystem, and one or more Engine frames.
 * Several commands set input, advance a frame, then reset and advance again, so the game sees a
 * press and a release in different frames. A failing line is reported and skipped; only quit, end
 * of input or Engine.quit stop the loop.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Example
{
    /// <summary>
    /// Turns typed commands, one a line, into what the stand-in's Input and EventSystem report.
    /// </summary>
    public static class Commands
    {
        public static void Run(TextReader input)
        {
            string line;
            // Engine.quit is tested before each read, so a quit raised during a frame stops the
            // script before the next line.
            while (!Engine.quit && (line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                try
                {
                    // Do returns false only for quit; any exception is caught below, so one bad
                    // line does not end the run.
                    if (!Do(line)) break;
                }
                catch (Exception e)
                {
                    Engine.Out.WriteLine("[error] " + line + ": " + e.Message);
                }
            }
        }

        static float Num(string s)
        {
            // Invariant culture, so 0.5 parses with a dot whatever the machine's locale; a
            // non-number throws and Run reports it.
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Splits "NAME V" at its last space: names may hold spaces.
        /// </summary>
        static string NameOf(string rest, out float value)
        {
            // Example: "Move INF 3" gives name "Move INF" and value 3. With no space at all, i is
            // -1, so the whole string is parsed as the value and the Substring below then throws.
            int i = rest.LastIndexOf(' ');
            value = Num(rest.Substring(i + 1));
            return rest.Substring(0, i);
        }

        /// <summary>
        /// An active object of that name or path first, else any.
        /// </summary>
        public static GameObject Find(string name)
        {
            GameObject go = GameObject.Find(name);
            // GameObject.Find only sees active objects, so Engine.FindAny is the fallback for
            // names it misses.
            if (go == null) go = Engine.FindAny(name);
            if (go == null) throw new Exception("no object named " + name);
            return go;
        }

        static void Send(GameObject go, string evt, Vector3 pos)
        {
            PointerEventData data = new PointerEventData(EventSystem.current);
            data.position = pos;
            data.pointerCurrentRaycast = new RaycastResult { gameObject = go };
            // The raycast result names the target directly, so which object the event reaches does
            // not depend on a raycast.
            EventSystem.current.Send(go, evt, data);
        }

        static void Mouse(Vector3 pos, bool down)
        {
            Input.SetMousePosition(pos);
            Input.SetMouseButton(0, down);
        }

        public static bool Do(string line)
        {
            int sp = line.IndexOf(' ');
            string cmd = sp < 0 ? line : line.Substring(0, sp);
            // Only the first space splits; rest keeps any later spaces and is trimmed, and a
            // command with no argument gets an empty rest.
            string rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            float v;
            switch (cmd)
            {
                case "wait":
                    Engine.Run(Num(rest));
                    break;
                case "click":
                    {
                        // the pointer where the camera that renders the object's layer shows it
                        GameObject go = Find(rest);
                        Camera cam = null;
                        // Every active camera whose mask includes the object's layer overwrites
                        // cam, so the last match in Engine.AllObjects order wins. A layer-0 hex
                        // matches GameScene's main camera (mask ~(1 << 5)), and a layer-5 unit
                        // icon matches PlaceUnitsCamera. With no match, cam stays null and
                        // WorldToScreenPoint throws.
                        foreach (GameObject c in Engine.AllObjects())
                        {
                            Camera k = c.GetComponent<Camera>();
                            if (k != null && c.activeInHierarchy && (k.cullingMask & (1 << go.layer)) != 0) cam = k;
                        }
                        Vector3 pos = cam.WorldToScreenPoint(go.transform.position);
                        // Button down and up go in separate frames, so code polling the mouse sees
                        // the press and then the release.
                        Mouse(pos, true);
                        Engine.Frame();
                        Mouse(pos, false);
                        Engine.Frame();
                        break;
                    }
                case "press":
                    {
                        GameObject go = Find(rest);
                        // A UI object's position is already its screen pixel point, so no camera
                        // projection is needed.
                        Vector3 pos = go.transform.position;
                        Mouse(pos, true);
                        // Enter and down arrive in the first frame; up, click and exit arrive in
                        // the second, following the order of a real press.
                        Engine.Frame(() => { Send(go, "enter", pos); Send(go, "down", pos); });
                        Mouse(pos, false);
                        Engine.Frame(() => { Send(go, "up", pos); Send(go, "click", pos); Send(go, "exit", pos); });
                        break;
                    }
                case "slide":
                    {
                        GameObject go = Find(NameOf(rest, out v));
                        ISliderH slider = go.GetComponent<ISliderH>();
                        // The rect is in local units around the object's position; a 400-wide
                        // slider with a centred pivot spans xMin -200 to +200.
                        Rect r = ((RectTransform)go.transform).rect;
                        // t is the value's fraction of the range, clamped to 0..1: for Drag
                        // Threshold (1 to 20), v = 10.5 gives t = 0.5, which with the rect above
                        // puts the pointer at the slider's x + 0.01.
                        float t = Mathf.Clamp01((v - slider.loValue) / (slider.hiValue - slider.loValue));
                        // a hair past the value, so a whole number reads back whole
                        Vector3 pos = go.transform.position + new Vector3(r.xMin + t * r.width + 0.01f, 0, 0);
                        Input.SetMousePosition(pos);
                        // The whole drag happens in one frame with the mouse button untouched;
                        // only the pointer position moves.
                        Engine.Frame(() => { Send(go, "beginDrag", pos); Send(go, "drag", pos); Send(go, "endDrag", pos); });
                        break;
                    }
                case "type":
                    {
                        // the field's name is its first word: the rest is the text
                        int i = rest.IndexOf(' ');
                        // Without a space, the whole rest is the field name and the field's text
                        // is set to empty.
                        GameObject go = Find(i < 0 ? rest : rest.Substring(0, i));
                        EventSystem.current.SetSelectedGameObject(go);
                        // The field is selected first and its text is then assigned directly
                        // rather than keyed in; an object without a TMP_InputField throws here.
                        go.GetComponent<TMPro.TMP_InputField>().text = i < 0 ? "" : rest.Substring(i + 1);
                        Engine.Frame();
                        break;
                    }
                case "key":
                    // key presses and releases across two frames; hold and release below split
                    // these so a key can stay down over several commands.
                    Input.SetKey(Key(rest), true);
                    Engine.Frame();
                    Input.SetKey(Key(rest), false);
                    Engine.Frame();
                    break;
                case "hold":
                    Input.SetKey(Key(rest), true);
                    Engine.Frame();
                    break;
                case "release":
                    Input.SetKey(Key(rest), false);
                    Engine.Frame();
                    break;
                case "drag":
                    {
                        string[] d = rest.Split(' ');
                        // Drags always start at the screen centre; Screen.width / 2 is integer
                        // division, so 1920 x 1080 gives (960, 540).
                        Vector3 from = new Vector3(Screen.width / 2, Screen.height / 2, 0);
                        Vector3 by = new Vector3(Num(d[0]), Num(d[1]), 0);
                        Mouse(from, true);
                        Engine.Frame();
                        // Ten steps of a tenth each, one frame apiece: "drag 100 -50" from (960,
                        // 540) passes (1010, 515) at i = 5 and ends at (1060, 490), twelve frames
                        // in all with the press and release.
                        for (int i = 1; i <= 10; i++)
                        {
                            Input.SetMousePosition(from + by * (i / 10f));
                            Engine.Frame();
                        }
                        Mouse(from + by, false);
                        Engine.Frame();
                        break;
                    }
                case "button":
                    Input.SetButton(rest, true);
                    Engine.Frame();
                    Input.SetButton(rest, false);
                    Engine.Frame();
                    break;
                case "axis":
                    Input.SetAxis(NameOf(rest, out v), v);
                    Engine.Frame();
                    break;
                case "screen":
                    {
                        string[] d = rest.Split(' ');
                        // Sizes are parsed as floats and truncated, so "1280.9 720" sets 1280 x
                        // 720; false asks for windowed mode.
                        Screen.SetResolution((int)Num(d[0]), (int)Num(d[1]), false);
                        Engine.Frame();
                        break;
                    }
                case "look":
                    // An empty argument passes null to Engine.Print instead of looking up an
                    // object.
                    Engine.Print(rest.Length == 0 ? null : Find(rest));
                    break;
                case "scene":
                    Engine.LoadScene(rest);
                    Engine.Frame();
                    break;
                case "quit":
                    return false;
                default:
                    // An unknown command is reported but still returns true, so the script
                    // continues.
                    Engine.Out.WriteLine("[error] unknown command: " + line);
                    break;
            }
            return true;
        }

        static KeyCode Key(string name)
        {
            // The match ignores case, so "space" and "Space" both give KeyCode.Space; an unknown
            // name throws.
            return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
        }
    }
}
