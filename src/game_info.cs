/*
 * Gives per-build lookups: the ad key and the list of unlockables that can be bought.
 */
using UnityEngine;

public class game_info : MonoBehaviour {

    public static string get_amazon_ad_key() {

        // Only the lite build has a key. Every other build gets "not_found" and a debug log.
        if (app_build.get_app() == app_build.app.lite) {
            return "YOUR_AMAZON_AD_APP_KEY";
        }

        if (Debug.isDebugBuild) {
            Debug.Log("app ad key not defined: " + app_build.get_app());
        }

        return "not_found";
    }

    public static unlockables[] get_unlockables_list() {
        // Every build gets this same list of five. The branches differ only in logging a build
        // that is not listed.
        unlockables[] main_list = { unlockables.coin_refill_1, unlockables.coin_refill_2, unlockables.slot_3, unlockables.coin_refill_unlimited, unlockables.global_multiplier_unlock };

        if (app_build.get_app() == app_build.app.lite) {
            return main_list;
        }

        if (app_build.get_app() == app_build.app.duck) {
            return main_list;
        }

        if (Debug.isDebugBuild) {
            Debug.Log("app unlockables list not defined: " + app_build.get_app());
        }

        return main_list;

    }


}
