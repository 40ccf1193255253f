using UnityEngine;

public class app_build : MonoBehaviour {
public enum app{       //============  APP TYPE  =============     
	standard,
	duck,
	lite,
	crawl
}
public enum build{	//============  BUILD TYPE / INAPP  =============
	apple,
	amazon,
	google,
	ios
}
public enum device_family{   //============  DEVICE FAMILY  =============
	apple,
	android,
	unknown
}

//=============================================
//  edit the default identifier to match the 
//   type needed.
//  There is no need to change any code aside
//  from the identifier here.
//=============================================

public static build get_build(){
	return build.google;
}

public static app get_app(){
	return app.duck;
}

public static string get_app_id(){
	if(get_app() == app_build.app.standard){
		// Any app that is not duck falls back to the standard ids.
		return "stax";
	} else if (get_app() == app_build.app.duck){
		return "duck_";
	} else {
		return "stax";
	}
}

public static string get_purchase_id_prefix(){
	if(get_app() == app_build.app.standard){
		return "com.xsstack.";
	} else if (get_app() == app_build.app.duck){
		return "com.ducc.";
	} else {
		return "com.xsstack.";
	}
}

public static device_family get_device_family(){
	return device_family.android;
}

}
