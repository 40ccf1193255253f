/*
 * Opens a web page when pressed, building the address from a fixed base, a platform code and the
 * app id.
 */
using UnityEngine;

public class www_panel_board : MonoBehaviour {

    const string site = "http://www.games.example/more/board.htm";

	private void OnPress(bool isPressed){

        // Only the press-down edge opens the page, not the release.
        if (isPressed) {
            string url = get_board_url();
            Application.OpenURL( url );
        }    

    }

   public string get_board_url(){
        string url = site + "?=" 
            + get_platform() + "?=app_" 
            + app_build.get_app_id();

            return url;

    }

    public string get_platform(){
        if (app_build.get_build () == app_build.build.ios) return "ios";
        if (app_build.get_build () == app_build.build.amazon) return "kin";
        if (app_build.get_build () == app_build.build.google) return "and";
        // Builds other than the three listed get the same code as the amazon build.
        return "kin";
    }
}
