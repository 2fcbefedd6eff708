/*
 * Builds the login scene: a canvas, a LoginManager whose pages (login, register, registration
 * code, remaining tries, reregister, user not found, locked) are filled with fields, texts and
 * buttons bound to the manager's handlers, and a StoreManager offering one product. One Listener
 * object serves both the login manager and the store, printing each callback it gets. After a
 * successful login the listener asks the store about the purchase of its first product, so the
 * store's product array must stay non-empty. Both service addresses are built from server when
 * Build runs, so server has to be set before the scene loads; a later change does not reach them.
 */
using FENSANOR.Net;
using TMPro;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The login scene against the publisher server set by PUBLISHER_URL (or --server), and a
    /// store with one product.
    /// </summary>
    public static class LoginScene
    {
        /// <summary>
        /// Program replaces this default from PUBLISHER_URL and then from --server, so the option
        /// wins over the variable. It must end with a slash, since the paths login and store are
        /// appended to it directly.
        /// </summary>
        public static string server = "http://127.0.0.1:5055/";

        /// <summary>
        /// The library's caller: prints what the login and the store tell it, and asks the store
        /// about its product after a login.
        /// </summary>
        class Listener : LoginListener, StoreListener
        {
            public void OnLoginSuccess(string user, string token)
            {
                Engine.Out.WriteLine("[listener] login success " + user);
                // Looks up product index 0, the only entry the store is given at the end of Build;
                // with an empty product array this lookup would fail.
                StoreManager.instance.GetPurchaseInfo(user, StoreManager.instance.product[0].productID);
            }
            public void OnLoginFail() { Engine.Out.WriteLine("[listener] login fail"); }
            /// <summary>
            /// Minutes and seconds are joined without padding, so 5 and 3 print as 5:3.
            /// </summary>
            public void OnLocked(int min, int sec) { Engine.Out.WriteLine("[listener] locked " + min + ":" + sec); }
            public void OnLoginCancel() { Engine.Out.WriteLine("[listener] login cancel"); }
            public void OnForgetUser() { Engine.Out.WriteLine("[listener] forget user"); }
            public void OnProductInfo(string productID, int purchased) { Engine.Out.WriteLine("[listener] product " + productID + " purchased " + purchased); }
            public void OnProductError(string error) { Engine.Out.WriteLine("[listener] product error " + error); }
        }

        /// <summary>
        /// Each input field is a panel with a TMP_InputField added; the callers differ only in
        /// name, parent page and the y argument.
        /// </summary>
        static TMP_InputField Field(string name, Transform parent, float y)
        {
            return Example.Build.Panel(name, parent, 960, y, 400, 50).AddComponent<TMP_InputField>();
        }

        /// <summary>
        /// Every page gets identical panel arguments and differs from the others only by name.
        /// </summary>
        static GameObject Page(string name, Transform ui)
        {
            return Example.Build.Panel(name, ui, 960, 540, 900, 800);
        }

        public static void Build()
        {
            Transform ui = Example.Build.Canvas("Canvas").transform;
            GameObject go = Example.Build.Obj("Login", null);
            LoginManager login = go.AddComponent<LoginManager>();
            Listener listener = new Listener();
            // The same listener object is handed to the store at the end of Build, so it receives
            // both login and store callbacks.
            login.listener = listener;
            login.useLoginSite = true;
            // Relies on server ending in a slash, since login is appended with no separator.
            login.loginSite = server + "login";
            login.gameID = "hexgame";
            login.loadingSpeed = 90;
            login.goLoadingCenter = Example.Build.Panel("Loading", ui, 960, 100, 60, 60);

            login.goLogin = Page("LoginScreen", ui);
            Transform t = login.goLogin.transform;
            login.inputUser = Field("User", t, 700);
            login.inputPass = Field("Password", t, 620);
            login.inputRememberMe = Example.Build.Panel("Remember Me", t, 760, 540, 40, 40).AddComponent<ICheck>();
            // The check box shows its state on the Image of its own panel; GetComponent finds it
            // only if Build.Panel added one.
            login.inputRememberMe.checkBox = login.inputRememberMe.GetComponent<UnityEngine.UI.Image>();
            login.inputRememberMe.imageOff = new Sprite("Check Off");
            login.inputRememberMe.imageOn = new Sprite("Check On");
            // Each change of the check box calls the manager's Remember_OnClick.
            login.inputRememberMe.eventOnChange = Example.Build.Event(login.Remember_OnClick);
            Example.Build.Button("Login", t, 760, 420, login.SubmitLogin_OnClick);
            // The same handler is bound again on the user-not-found page, so both pages lead to
            // the register page.
            Example.Build.Button("Register", t, 1160, 420, login.GotoRegister_OnClick);
            Example.Build.Button("Clear Data", t, 760, 320, login.ClearData_OnClick);
            Example.Build.Button("Cancel", t, 1160, 320, login.Cancel_OnClick);

            login.goRegister = Page("RegisterScreen", ui);
            t = login.goRegister.transform;
            login.inputRegUser = Field("RegUser", t, 700);
            Example.Build.Button("Register Submit", t, 760, 420, login.SubmitRegister_OnClick);
            Example.Build.Button("Register Cancel", t, 1160, 420, login.CancelReg_OnClick);

            login.goRegCode = Page("RegCodeScreen", ui);
            t = login.goRegCode.transform;
            login.textRegUser = Example.Build.Tmp("Register User", t, 960, 800);
            login.inputRegCode = Field("RegCode", t, 700);
            login.inputRegCodePass = Field("RegCodePass", t, 620);
            Example.Build.Button("Code Submit", t, 960, 420, login.SubmitRegisterCode_OnClick);

            login.goRemaining = Page("RemainingScreen", ui);
            t = login.goRemaining.transform;
            login.textRemUser = Example.Build.Tmp("Remaining User", t, 960, 800);
            login.textRemaining = Example.Build.Tmp("Tries Remaining", t, 960, 700);
            Example.Build.Button("Retry", t, 960, 420, login.RedoLogin_OnClick);

            login.goReregister = Page("ReregisterScreen", ui);
            t = login.goReregister.transform;
            login.textReRegUser = Example.Build.Tmp("Reregister User", t, 960, 800);
            login.inputReCode = Field("ReCode", t, 700);
            login.inputRePassword = Field("RePassword", t, 620);
            Example.Build.Button("Reset Submit", t, 960, 420, login.ResetSubmit_OnClick);

            login.goUserNotFound = Page("UserNotFoundScreen", ui);
            // This page has only buttons, so its transform is used directly instead of through t.
            Example.Build.Button("Not Found Register", login.goUserNotFound.transform, 760, 420, login.GotoRegister_OnClick);
            Example.Build.Button("Not Found Back", login.goUserNotFound.transform, 1160, 420, login.GotoLogin_OnClick);

            login.goAccountLocked = Page("LockedScreen", ui);
            t = login.goAccountLocked.transform;
            // Minutes and seconds get separate texts side by side on the locked page.
            login.textMin = Example.Build.Tmp("Locked Minutes", t, 900, 700);
            login.textSec = Example.Build.Tmp("Locked Seconds", t, 1020, 700);
            Example.Build.Button("Locked Back", t, 960, 420, login.GotoLogin_OnClick);

            go = Example.Build.Obj("Store", null);
            StoreManager store = go.AddComponent<StoreManager>();
            store.url = server + "store";
            // A single product, full_game, which is the one the listener queries after a login.
            store.product = new ProductInfo[] { new ProductInfo("full_game", 1) };
            // Registered through the static setter after the store component exists.
            StoreManager.SetListener(listener);
        }
    }
}
