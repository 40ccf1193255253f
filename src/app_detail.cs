/*
 * Returns per-app timings chosen by app_build.get_app(): the duck app gets longer coin-delay,
 * chain-spin and cylinder-spin times, while the payout display timing is 0.2 seconds for every
 * app.
 */
using UnityEngine;

public class app_detail : MonoBehaviour {

//Synonymous with its time delay to initiate animation
public static float get_coin_emitter_delay(){
		if(app_build.get_app() == app_build.app.duck){
		return 0.5f;	
		} else {
		return 0;
		}
}

public static float get_chain_spin_timing(){
		if(app_build.get_app() == app_build.app.duck){
		return 0.7f;	
		} else {
		return 0.5f;
		}
}

public static float get_cylinder_spin_timing(){
		if(app_build.get_app() == app_build.app.duck){
		return 0.45f;	
		} else {
		return 0.2f;
		}
}

public static float get_payout_display_timing(){
		if(app_build.get_app() == app_build.app.duck){
		return 0.2f;	
		} else {
		return 0.2f;
		}
}

}
