/*
 * Tests the support library directly, outside any scene: key-value file parsing, value stacks and
 * string helpers, ciphers and encodings, HTTP calls against a loopback listener, and the console,
 * option screen, mouse, audio and game-pad helpers. Tests that touch engine objects call
 * Harness.Fresh first, so engine state, the data folder, the random seed and captured output all
 * start clean. Assertions on printed lines read Harness.output. Many of these helpers keep static
 * state such as Http.ready and the GamePadManager button map, which is why the assembly turns off
 * parallel test runs.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using FENSANOR.Lib;
using FENSANOR.Net;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class LibraryTests
    {
        /// <summary>
        /// Records the last value passed to OnReturn. The initial "none" means no callback has
        /// arrived yet, which keeps it distinct from a callback that delivers null.
        /// </summary>
        class Catch : Listener
        {
            public string value = "none";
            public void OnReturn(string v) { value = v; }
        }

        /// <summary>
        /// Has no behaviour of its own; it only gives coroutines a MonoBehaviour to run on.
        /// </summary>
        class Runner : MonoBehaviour { }

        /// <summary>
        /// Logs only down and up events, in arrival order, so a test can check exactly which events
        /// fired; hold events are ignored.
        /// </summary>
        class PadEvents : GamePadListener
        {
            public string log = "";
            public void OnButtonDown(int gid, int buttonID) { log += "down " + buttonID + ";"; }
            public void OnButtonHold(int gid, int buttonID, float time) { }
            public void OnButtonUp(int gid, int buttonID) { log += "up " + buttonID + ";"; }
        }

        [Fact]
        public void KeyValueFileLoadsFlatAndByBranch()
        {
            string file = Path.GetTempFileName();
            // The format has a '#' comment line, "key: value" lines, and a branch opened by "{
            // video" and closed by "}".
            File.WriteAllText(file, "# settings\nname: hex\ncount: 3\n{ video\nscale: 1.5\nfull: true\n}\n");
            // A null branch returns every key, including those inside the branch: name, count,
            // scale and full make 4.
            KeyValueList flat = KeyValueFile.Load(file, null);
            Assert.Equal(4, flat.Count());
            Assert.Equal("hex", flat.GetValue("name"));
            Assert.Equal(3, flat.GetKeyValue("count").AsInt());
            KeyValueList video = KeyValueFile.Load(file, "video");
            Assert.Equal(2, video.Count());
            Assert.False(video.Has("name"));
            Assert.Equal(1.5f, video.GetKeyValue("scale").AsFloat());
            // The text "true" is parsed as a bool, so both the flag and the value are set.
            Assert.True(video.GetKeyValue("full")._bool);
            Assert.True(video.GetKeyValue("full").isBool);
        }

        [Fact]
        public void StackHexStringStackAndPackStack()
        {
            Stack s = new Stack();
            s.PutInt(-2);
            s.PutFloat(1.25f);
            s.PutString("HexBase (7)");
            // Values are written into one string in put order; the expected text pins that exact
            // layout.
            Assert.Equal("FFFFFFFE3FA000000000000BHexBase (7)", s.GetStack());
            // Values must be read back in the order they were put; end becomes true once the last
            // value has been read.
            Stack r = new Stack(s.GetStack());
            Assert.Equal(-2, r.GetInt());
            Assert.Equal(1.25f, r.GetFloat());
            Assert.Equal("HexBase (7)", r.GetString());
            Assert.True(r.end);

            // Arguments are read in order, and NextInt parses the text "0"; reading past the last
            // argument returns null.
            StringStack ss = new StringStack("PRODINFO", "full_game", "0");
            Assert.Equal("PRODINFO", ss.NextString());
            Assert.Equal("full_game", ss.NextString());
            Assert.Equal(0, ss.NextInt());
            Assert.Null(ss.NextString());

            // Packs end with ';' and their fields are separated by ':'. NextPack returns true
            // while another pack is available and false after the last one.
            PackStack ps = new GameObject().AddComponent<PackStack>();
            ps.SetStack("LOCKED:4:59;");
            Assert.True(ps.NextPack());
            Assert.Equal("LOCKED", ps.NextString());
            Assert.Equal(4, ps.NextInt());
            Assert.Equal(59, ps.NextInt());
            Assert.False(ps.NextPack());

            // Only the literal '=' splits the text; the percent-encoded "%3D" stays in the second
            // part as written.
            Assert.Equal(new[] { "c", "a%3Db" }, StringFn.Split("c=a%3Db", '=', true));
            Assert.Equal("ab", StringFn.RemoveRightChars("abcd", 2));
            Assert.Equal("cd", StringFn.Right("abcd", 2));
        }

        [Fact]
        public void ChunkzPubPrivAndCiphers()
        {
            Harness.Fresh();
            Chunkz chunkz = new GameObject("Chunkz").AddComponent<Chunkz>();
            Chunkz.SetKeys(new[] { "one key", "two key", "three key" });
            Assert.True(Chunkz.SetIV(new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 }));
            string text = "The quick brown fox jumps over the lazy dog; 0123456789";
            // The chunked text must not contain the plain words, and Dechunk has to restore the
            // original text exactly.
            string chunked = Chunkz.Chunk(text, 4, 12);
            Assert.DoesNotContain("quick", chunked);
            Assert.Equal(text, Chunkz.Dechunk(chunked, 100));

            // The key pair is exported as XML, public-only and full, before the RSA object is
            // disposed.
            using (RSA rsa = RSA.Create(1024))
            {
                PubPriv.SetPublicKey(rsa.ToXmlString(false));
                PubPriv.SetPrivateKey(rsa.ToXmlString(true));
            }
            // The 22-character list comes back as three '|'-separated pieces, which is what pieces
            // of at most 8 characters would give.
            string list = PubPriv.EncryptList("alpha,beta,gamma,delta", 8, '|');
            Assert.Equal(3, list.Split('|', StringSplitOptions.RemoveEmptyEntries).Length);
            Assert.Equal("alpha,beta,gamma,delta", PubPriv.DecryptList(list, '|', true));
            // The round trip has to preserve non-ASCII characters as well as plain text.
            Assert.Equal("Zoë's café", PubPriv.Decrypt(PubPriv.Encrypt("Zoë's café"), true));

            Assert.Equal("hexmap", StringSpace.decrypt(StringSpace.encrypt("hexmap", "KEY"), "KEY"));
            // Decrypting with the wrong key returns null rather than garbled text.
            Assert.Null(StringSpace.decrypt(StringSpace.encrypt("hexmap", "KEY"), "XYZ"));
            Assert.Equal("zigzagging", ZigZag.decrypt(ZigZag.encrypt("zigzagging", 3), 3));
            Assert.Equal("a+b/c=d&e$f:g;h", URLEncoder.Decode(URLEncoder.Encode("a+b/c=d&e$f:g;h")));
            // The escapes for reserved characters use uppercase hex.
            Assert.Equal("%2B%3D%3B", URLEncoder.Encode("+=;"));

            string enc = AES256.Encrypt("LOGIN;alice;secret;", "master");
            // Two encryptions of the same text under the same passphrase differ, so each call adds
            // its own randomness, yet both still decrypt.
            Assert.NotEqual(enc, AES256.Encrypt("LOGIN;alice;secret;", "master"));
            Assert.Equal("LOGIN;alice;secret;", AES256.Decrypt(enc, "master"));
            // A wrong passphrase throws. ThrowsAny also accepts exceptions derived from
            // CryptographicException.
            Assert.ThrowsAny<CryptographicException>(() => AES256.Decrypt(enc, "other"));
        }

        [Fact]
        public void HttpGetAndPostAgainstLoopback()
        {
            Harness.Fresh();
            int port = Ports.Free();
            string url = "http://127.0.0.1:" + port + "/";
            using (HttpListener server = new HttpListener())
            {
                // HttpListener requires a prefix that ends in '/'.
                server.Prefixes.Add(url);
                server.Start();
                // The listener answers each request with its method and URL-decoded body. Once the
                // listener is closed, GetContext throws and the catch ends the thread.
                Thread thread = new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            HttpListenerContext ctx = server.GetContext();
                            string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                            byte[] reply = Encoding.UTF8.GetBytes(ctx.Request.HttpMethod + " " + WebUtility.UrlDecode(body));
                            ctx.Response.OutputStream.Write(reply, 0, reply.Length);
                            ctx.Response.Close();
                        }
                    }
                    catch (Exception) { }
                });
                // A background thread blocked in GetContext cannot keep the process alive.
                thread.IsBackground = true;
                thread.Start();

                Assert.Equal("GET ", Http.Get(url, null));
                Http.GetAsync(url, null);
                // GetAsync signals completion through Http.ready; the loop polls up to 100 times
                // 50 ms, about 5 seconds.
                for (int i = 0; i < 100 && !Http.ready; i++) Thread.Sleep(50);
                Assert.Equal("GET ", Http.response);

                Catch win = new Catch();
                // Post_Win is synchronous, so the callback value is already set when it returns.
                Http.Post_Win(url, "c=abc", win);
                Assert.Equal("POST c=abc", win.value);

                Runner runner = new GameObject("Runner").AddComponent<Runner>();
                Catch post = new Catch(), webgl = new Catch();
                // Post and Post_WebGL are coroutines and only advance when Engine.Frame runs, so
                // the loop steps frames until both callbacks arrive, up to 200 times.
                runner.StartCoroutine(Http.Post(url, "c=a%2Bb", post));
                runner.StartCoroutine(Http.Post_WebGL(url, "c=xyz", webgl));
                for (int i = 0; i < 200 && (post.value == "none" || webgl.value == "none"); i++)
                {
                    Engine.Frame();
                    Thread.Sleep(10);
                }
                // The listener URL-decodes the body, so getting "c=a%2Bb" back shows that Post
                // sent it encoded one level further than given.
                Assert.Equal("POST c=a%2Bb", post.value);
                Assert.Equal("POST c=xyz", webgl.value);
            }

            Catch down = new Catch();
            Runner r2 = new GameObject("Runner 2").AddComponent<Runner>();
            // Once the using block ends the listener is closed, so this post fails.
            r2.StartCoroutine(Http.Post(url, "c=1", down));
            for (int i = 0; i < 200 && down.value == "none"; i++)
            {
                Engine.Frame();
                Thread.Sleep(10);
            }
            // A failed post calls back with null and prints "Network Error" to the engine output.
            Assert.Null(down.value);
            Assert.Contains("Network Error", Harness.output.ToString());
        }

        [Fact]
        public void ConsoleOptionsMouseAudioAndGamePad()
        {
            Harness.Fresh();
            GameObject go = new GameObject("Console");
            IConsole console = go.AddComponent<IConsole>();
            console.textOutput = go.AddComponent<TextMeshProUGUI>();
            console.lines = 2;
            IConsole.Write("one");
            IConsole.Write("two");
            IConsole.Write("three");
            // With lines set to 2, only the last two writes remain, each followed by a newline.
            Assert.Equal("two\nthree\n", console.textOutput.text);

            OptionScreen options = new GameObject("Options").AddComponent<OptionScreen>();
            options.goOptionScreen = new GameObject("Option Screen");
            options.goOptionScreen.SetActive(false);
            options.CaptionText = new GameObject().AddComponent<Text>();
            options.PositiveOptionText = new GameObject().AddComponent<Text>();
            options.NegativeOptionText = new GameObject().AddComponent<Text>();
            OptionScreen.ShowOptions("Quit?", "Yes", "No");
            Assert.True(options.goOptionScreen.activeSelf);
            // isSelected stays false until one of the option buttons is clicked.
            Assert.False(OptionScreen.isSelected);
            options.PositiveOptionClick();
            Assert.True(OptionScreen.isSelected && OptionScreen.value);

            GameObject canvasGo = new GameObject("Canvas", typeof(RectTransform));
            canvasGo.transform.position = new Vector3(960, 540, 0);
            ((RectTransform)canvasGo.transform).sizeDelta = new Vector2(1920, 1080);
            Canvas canvas = canvasGo.AddComponent<Canvas>();
            GameObject box = new GameObject("Box", typeof(RectTransform));
            box.transform.SetParent(canvasGo.transform);
            box.transform.position = new Vector3(1060, 640, 0);
            ((RectTransform)box.transform).sizeDelta = new Vector2(100, 100);
            Input.SetMousePosition(new Vector3(1080, 650, 0));
            // The local position is the mouse minus the canvas position: 1080−960 = 120 and
            // 650−540 = 110.
            Assert.Equal(new Vector2(120, 110), MouseHelper.localPosition(canvas));
            // With a centred 100-unit box at 1060, it spans x 1010 to 1110, so x 1080 is inside
            // and x 1200 further down is outside.
            Assert.True(MouseHelper.inRect((RectTransform)box.transform, canvas));
            // Both argument orders of inRect give the same answer.
            Assert.True(MouseHelper.inRect(canvas, (RectTransform)box.transform));
            Input.SetMousePosition(new Vector3(1200, 650, 0));
            Assert.False(MouseHelper.inRect((RectTransform)box.transform, canvas));

            GameObject audio = new GameObject("Audio");
            AudioManager am = audio.AddComponent<AudioManager>();
            am.audioSourcePlayer = audio.AddComponent<AudioSource>();
            am.Play(new AudioClip("Select"));
            // Play prints "[audio] " followed by the clip name.
            Assert.Contains("[audio] Select", Harness.output.ToString());

            GamePadManager pad = new GameObject("Pad").AddComponent<GamePadManager>();
            // This first frame reads every input as released, so the press set next registers as a
            // new press.
            Engine.Frame();
            Input.SetButton("joystick 1 button 0", true);
            Input.SetAxis("joystick 1 axis 1", -1);
            Engine.Frame();
            // Joystick 1 is pad index 0, and its button 0 is BUTTON_DOWN. GetButtonDown reports a
            // press once, so a second call in the same frame returns false.
            Assert.True(GamePadManager.GetButtonDown(0, ButtonEnum.BUTTON_DOWN));
            Assert.False(GamePadManager.GetButtonDown(0, ButtonEnum.BUTTON_DOWN));
            Assert.True(GamePadManager.GetButton(0, ButtonEnum.BUTTON_DOWN));
            // Axis 1 at −1 reads as LSTICK_UP while the button is held.
            Assert.True(GamePadManager.GetButton(0, ButtonEnum.LSTICK_UP));
            Assert.Equal(ButtonEnum.BUTTON_DOWN, GamePadManager.ButtonToEnum(0));
            Input.SetButton("joystick 1 button 0", false);
            Engine.Frame();
            // Like a press, a release is reported to GetButtonUp only once.
            Assert.True(GamePadManager.GetButtonUp(0, 0));
            Assert.False(GamePadManager.GetButtonUp(0, 0));

            // released once: idle buttons and D-pad report nothing, each trigger press once
            PadEvents events = new PadEvents();
            GamePadManager.SetListener(events);
            Engine.Frame();
            Engine.Frame();
            Assert.Equal("", events.log);
            Input.SetButton("joystick 1 button 8", true);
            Engine.Frame();
            // In the default mapping, button 8 is LTRIGGER.
            Assert.True(GamePadManager.GetButtonDown(0, ButtonEnum.LTRIGGER));
            Assert.False(GamePadManager.GetButtonDown(0, ButtonEnum.LTRIGGER));
            Input.SetButton("joystick 1 button 8", false);
            Engine.Frame();
            Assert.True(GamePadManager.GetButtonUp(0, 8));
            Engine.Frame();
            // After one more frame, the release is no longer reported.
            Assert.False(GamePadManager.GetButtonUp(0, 8));
            Assert.Equal("down 8;up 8;", events.log);

            // ODIN, whose mapping keeps the trigger at 18, past the polled buttons; up on its
            // D-pad reads negative
            Harness.Fresh();
            // The button map is static and must be changed before the manager is created and
            // polled.
            GamePadManager.Button.LTRIGGER = 18;
            GamePadManager odin = new GameObject("Odin").AddComponent<GamePadManager>();
            // The platform is set before the first frame, so polling already uses the ODIN
            // mapping.
            odin.platform = GamePadManager.Platform.ODIN;
            Input.SetAxis("joystick 1 axis 5", -1);
            Engine.Frame();
            Assert.True(GamePadManager.GetButton(0, ButtonEnum.DPAD_UP));
            Assert.False(GamePadManager.GetButton(0, ButtonEnum.LTRIGGER));
            Assert.DoesNotContain("[error]", Harness.output.ToString());
        }
    }
}
