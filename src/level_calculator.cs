/*
 * Converts lifetime currency into a level using the ascending thresholds in level_script.
 */
using UnityEngine;

public class level_calculator : MonoBehaviour {

    public static int get_level(int lifetime_currency) {

        int level = 1;

        int[] leveling_script = level_script.get_leveling_script();

        int balance = lifetime_currency;

        for (int i = 0; i < leveling_script.Length; i++) {

            // Stops at the first threshold that is at least the balance, so the level is 1 plus
            // the number of thresholds passed. With [100, 500], a balance of 100 gives 1, 101
            // gives 2 and 600 gives 3, the maximum of length + 1.
            if (balance <= leveling_script[i]) {
                return level;
            } else {
                level++;
            }

        }

        return level;
    }

    public static int get_currency_at_level(int level) {

        // Returns the threshold that must be exceeded to leave the given 1-based level, or 0 when
        // the level is out of range. With [100, 500], level 1 gives 100, and get_level(101) is 2.
        if (level_script.get_leveling_script().Length >= level && level > 0) {

            return (level_script.get_leveling_script()[level - 1]);

        }

        return 0;
    }

}
