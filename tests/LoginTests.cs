/*
 * Drives the Login scene through text commands against a PublisherServer on a free loopback port.
 * Each test checks the printed trace of screens shown and hidden, texts set, listener calls and
 * logs. The constructor starts a new server and scene for every test, and Dispose stops the
 * server. Registration codes are read back from the server's mail log. Remembered login data is
 * checked through PlayerPrefs.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Example;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Tests
{
    /// <summary>The Login scene against the publisher server stand-in on a free loopback port.</summary>
    public class LoginTests : IDisposable
    {
        // game time for a reply: frames last real time only while a request is on its way
        const string W = "wait 3";
        /// <summary>
        /// Collects the mail the server sends. It is wrapped with TextWriter.Synchronized, so
        /// writes from the server and reads from the test do not interleave.
        /// </summary>
        readonly StringWriter mail = new StringWriter();
        readonly PublisherServer.Server server;

        public LoginTests()
        {
            server = new PublisherServer.Server("MASTER_CODE_PLACEHOLDER", "STORE_CODE_PLACEHOLDER", TextWriter.Synchronized(mail));
            int port = Ports.Free();
            server.Start(port);
            // The static logged-in flag is cleared and the server URL is set before the scene
            // starts, so the scene reaches this test's port and no login carries over.
            LoginManager.loggedIn = false;
            LoginScene.server = "http://127.0.0.1:" + port + "/";
            Harness.Start("Login");
        }

        public void Dispose() { server.Stop(); }

        static string Run(params string[] lines) { return Harness.Run(string.Join("\n", lines)); }

        /// <summary>
        /// W follows the press so the request has game time to complete.
        /// </summary>
        static string Login(string user, string pass) { return Run("type User " + user, "type Password " + pass, "press Login", W); }

        string Code(string user)
        {
            // Takes the most recent code for the user, because registering again mails a new one.
            // If no code was mailed, the index is −1 and the lookup fails.
            MatchCollection m = Regex.Matches(mail.ToString(), "to " + user + ": register code (\\d+)");
            return m[m.Count - 1].Groups[1].Value;
        }

        // From the register screen: user, mailed code and password; ends on the login screen.
        void Register(string user, string pass)
        {
            Run("type RegUser " + user, "press Register Submit", W);
            string o = Run("type RegCode " + Code(user), "type RegCodePass " + pass, "press Code Submit", W);
            Assert.Contains("[log] Confirmed", o);
            Assert.Contains("[show] Canvas/LoginScreen", o);
        }

        static string Pref(string k) { return PlayerPrefs.GetString(k); }

        [Fact]
        public void LogInOutcomes()
        {
            // A missing password, and then a missing user, send no request: no loading screen
            // appears and no listener call is made.
            string o = Run("type User alice", "press Login", W, "type User", "type Password pw", "press Login", W);
            Assert.DoesNotContain("[show] Canvas/Loading", o);
            Assert.DoesNotContain("[listener]", o);

            o = Login("alice", "pw");
            // A user who is not registered is sent to the register screen.
            Assert.Contains("[show] Canvas/RegisterScreen", o);
            Register("alice", "pw");

            // A user name containing ';' produces a COMM log and a login failure, and the login
            // screen stays up.
            o = Login("a;b", "pw");
            Assert.Contains("[log] COMM", o);
            Assert.Contains("[listener] login fail", o);
            Assert.DoesNotContain("[hide] Canvas/LoginScreen", o);

            o = Login("alice", "bad");
            Assert.Contains("[listener] login fail", o);
            // The first wrong password leaves 2 tries.
            Assert.Contains("[text] Canvas/RemainingScreen/Tries Remaining = \"2\"", o);
            Assert.Contains("[show] Canvas/RemainingScreen", o);
            Assert.False(LoginManager.LoggedIn());

            Run("press Retry");
            o = Login("alice", "pw");
            Assert.Contains("[listener] login success alice", o);
            Assert.Contains("[hide] Canvas/LoginScreen", o);
            Assert.Equal("alice", Pref("$.u"));
            Assert.True(LoginManager.LoggedIn());

            // Reloading the scene brings the login screen back for the lockout sequence: tries
            // fall to 1, then the third failure locks the account.
            Run("scene Login");
            Login("alice", "bad");
            Run("press Retry");
            Assert.Contains("Tries Remaining = \"1\"", Login("alice", "bad"));
            Run("press Retry");
            o = Login("alice", "bad");
            Assert.Contains("[listener] locked 5:0", o);
            Assert.Contains("[show] Canvas/LockedScreen", o);
            // The listener reports 5:0, while the screen shows 4 minutes and 59 seconds.
            Assert.Contains("[text] Canvas/LockedScreen/Locked Minutes = \"4\"", o);
            Assert.Contains("[text] Canvas/LockedScreen/Locked Seconds = \"59\"", o);
            Run("press Locked Back");
            // While the account is locked, even the correct password is answered with locked.
            o = Login("alice", "pw");
            Assert.Contains("[listener] locked ", o);
            Assert.DoesNotContain("login success", o);

            // With the server stopped, a login logs Network Error, calls no listener and leaves
            // the login screen active.
            server.Stop();
            Run("press Locked Back");
            o = Login("alice", "pw");
            Assert.Contains("[log] Network Error", o);
            Assert.DoesNotContain("[listener]", o);
            Assert.DoesNotContain("[hide] Canvas/LoginScreen", o);
            Assert.True(Commands.Find("LoginScreen").activeSelf);
        }

        [Fact]
        public void RegisterAndReregister()
        {
            string o = Run("press Register", "type RegUser bob", "press Register Submit", W);
            Assert.Contains("[text] Canvas/RegCodeScreen/Register User = \"bob\"", o);
            Assert.Contains("[show] Canvas/RegCodeScreen", o);
            // A wrong code logs Wrong Code and keeps the code screen open.
            o = Run("type RegCode 000000", "type RegCodePass pw1", "press Code Submit", W);
            Assert.Contains("[log] Wrong Code", o);
            Assert.DoesNotContain("[show] Canvas/LoginScreen", o);
            // Only the code is retyped; the password typed before is still in its field.
            o = Run("type RegCode " + Code("bob"), "press Code Submit", W);
            Assert.Contains("[log] Confirmed", o);
            Assert.Contains("[show] Canvas/LoginScreen", o);

            // Registering a name that already exists leads to the reregister screen, where a
            // mailed code sets a new password.
            o = Run("press Register", "type RegUser bob", "press Register Submit", W);
            Assert.Contains("[text] Canvas/ReregisterScreen/Reregister User = \"bob\"", o);
            Assert.Contains("[show] Canvas/ReregisterScreen", o);
            o = Run("type ReCode 000000", "type RePassword pw2", "press Reset Submit", W);
            Assert.Contains("[log] Wrong Code", o);
            o = Run("type ReCode " + Code("bob"), "press Reset Submit", W);
            Assert.Contains("[log] Confirmed", o);
            Assert.Contains("[show] Canvas/LoginScreen", o);

            // The new password from the reset works.
            Assert.Contains("[listener] login success bob", Login("bob", "pw2"));
        }

        [Fact]
        public void RememberClearCancelAndKeys()
        {
            Run("press Register");
            Register("carol", "pw");
            // Tab moves focus between User and Password in both directions.
            Run("type User carol", "key Tab");
            Assert.Equal("Password", EventSystem.current.currentSelectedGameObject.name);
            Run("key Tab");
            Assert.Equal("User", EventSystem.current.currentSelectedGameObject.name);

            Run("type Password pw", "press Remember Me");
            Assert.Equal(1, PlayerPrefs.GetInt("$.r"));
            // Return submits the form like the Login button does.
            string o = Run("key Return", W);
            Assert.Contains("[listener] login success carol", o);
            Assert.Equal("carol", Pref("$.u"));
            // The remembered password is not stored as typed.
            Assert.NotEqual("pw", Pref("$.p"));

            o = Run("scene Login");
            Assert.Contains("[text] Canvas/LoginScreen/User = \"carol\"", o);
            // On reload, remembered data fills both fields, with the password restored to the text
            // that was typed.
            Assert.Contains("[text] Canvas/LoginScreen/Password = \"pw\"", o);
            Assert.True(Harness.Find<ICheck>("Remember Me").checkOn);
            o = Run("press Cancel");
            Assert.Contains("[listener] login cancel", o);
            Assert.Contains("[hide] Canvas/LoginScreen", o);
            // Cancel hides the screen but keeps the remembered user.
            Assert.Equal("carol", Pref("$.u"));

            o = Run("scene Login", "press Clear Data");
            Assert.Contains("[listener] forget user", o);
            Assert.Contains("[text] Canvas/LoginScreen/User = \"\"", o);
            Assert.False(Harness.Find<ICheck>("Remember Me").checkOn);
            Assert.Equal(0, PlayerPrefs.GetInt("$.r"));
            // Clear Data removes the remembered user and password and turns off the remember flag.
            Assert.Equal("", Pref("$.u") + Pref("$.p"));

            Run("type User carol", "type Password pw");
            // Escape hides the screen, and a Return afterwards sends nothing.
            Assert.Contains("[hide] Canvas/LoginScreen", Run("key Escape"));
            o = Run("key Return", W);
            Assert.DoesNotContain("[show] Canvas/Loading", o);
            Assert.DoesNotContain("[listener]", o);
        }

        [Fact]
        public void StoreAskedAfterLogin()
        {
            Run("press Register");
            Register("dave", "pw");
            // The purchased flag is set before login, so the test can see whether the store resets
            // it.
            StoreManager.instance.product[0].purchased = true;
            // The extra wait gives the product query that follows the login time to return.
            string o = Login("dave", "pw") + Run(W);
            Assert.Contains("[listener] login success dave", o);
            Assert.Contains("[log] PRODINFO : full_game : 0", o);
            Assert.Contains("[listener] product full_game purchased 0", o);
            // The server's answer of 0 clears the local purchased flag.
            Assert.False(StoreManager.instance.product[0].purchased);
        }
    }
}
