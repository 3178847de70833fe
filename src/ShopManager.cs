/*
 * Starts an in-app purchase through a native billing plugin, and routes the shop button to the
 * billing menu or, when billing is off, to the weapons menu.
 */
using UnityEngine;

public class ShopManager : MonoBehaviour {

    private static string purchasedItemId;
    public static string purchasedItemIdVal { get { return purchasedItemId; } }

    public static void Buy(string id) {
        purchasedItemId = id;

        MenuManager.Loading();

        // Flag read by the network controller to refresh purchases on the next application focus.
        MenuManager.networkControllerVal.updatePurchasesOnApplicationFocus = true;

        RocketConfigParams.PluginConnectTest.CallStatic(
            "launchAndSyncBill",
            "YOUR_BILLING_PUBLIC_KEY",
            RocketConfigParams.currentActivity,
            purchasedItemId,
            true
        );
    }

    public static void ShopMenu() {
        if(RocketConfigParams.billingVal) {
            MenuManager.GoToMenu(MENU_STATUSES.mainBillingMenu);
        } else {
            MenuManager.GoToMenu(MENU_STATUSES.weaponsMenu);
        }
    }
}
