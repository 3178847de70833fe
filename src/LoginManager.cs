/*
 * Keeps the login screen's state in static fields: the typed password, a message from the service,
 * and whether the Facebook session was logged in when the login menu last opened. The password and
 * message are written and read through separate setter and getter properties. The Show methods
 * clear the message and switch menus, while the Auth methods pass the work to the network
 * controller or the Facebook controller.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class LoginManager : MonoBehaviour {
    public static bool facebookLoggedInVal {
        get { return facebookLoggedIn; }
    }

    private static string password = string.Empty;
    public static string passwordSet {
        set { password = value; }
    }
    public static string passwordVal {
        get { return password; }
    }
    /// <summary>
    /// Builds one asterisk per character, so "abc" gives "***" and an empty password gives an empty
    /// string.
    /// </summary>
    public static string passwordHiddenVal {
        get {
            string hiddenPass = string.Empty;
            for (int i=0; i < password.Length; i++) {
                hiddenPass += "*";
            }

            return hiddenPass;
        }
    }
    private static bool facebookLoggedIn;
    private static string serviceMessage;
    public static string serviceMessageSet {
        set { serviceMessage = value; }
    }
    public static string serviceMessageVal {
        get { return serviceMessage; }
    }
   
    /// <summary>
    /// Drops every character other than ASCII letters, digits, underscore and hyphen, uppercases
    /// the rest, then keeps at most 20 characters; "joe smith!" becomes "JOESMITH".
    /// </summary>
    public static string FilterPlayerName(string name) {
        name = Regex.Replace(name, @"[^a-zA-Z0-9_-]", string.Empty).ToUpper();
        if (name.Length > 20) {
            name = name.Substring(0, 20);
        }

        return name;
    }

    public static void ShowLogin() {
        // Reads FB.IsLoggedIn once here; facebookLoggedInVal returns this value until ShowLogin
        // runs again.
        facebookLoggedIn = FB.IsLoggedIn;
        serviceMessage = string.Empty;
        MenuManager.GoToMenu(MenuType.Login);
    }

    public static void ShowEnterNameWithEmail() {
        serviceMessage = string.Empty;
        // Clears the stored Facebook id to 0L before the email route.
        MenuManager.playerFacebookIdSet = 0L;
        MenuManager.GoToMenu(MenuType.EnterNameWithEmail);
    }

    public static void AuthPlayer() {
        MenuManager.networkControllerVal.Auth();
    }

    public static void AuthPlayerWithFacebook() {
        FacebookController.Auth();
    }

}
