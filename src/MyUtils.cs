/*
 * Provides static helpers that map an 800 by 500 virtual GUI canvas onto the real screen and draw
 * and hit-test touch or mouse buttons on it. They also find nearest objects, format times, check
 * the platform and test whether the server answers. Resize sets GUI.matrix each OnGUI, and
 * ResizePoint repeats its maths to turn screen input into canvas coordinates for the button
 * helpers.
 */
using UnityEngine;

[System.Serializable]
public class MyUtils : MonoBehaviour
{

/// <summary>
/// Canvas width, height and horizontal border in canvas units, written by Resize and ResizePoint; w
/// and h are set to 800 and 500.
/// </summary>
[System.NonSerialized]
public static float w;
[System.NonSerialized]
public static float h;
[System.NonSerialized]
public static float b;

/// <summary>
/// Returns the closest tagged object by squared distance, skipping otherTrans and ignore, or null
/// if none remain.
/// </summary>
public static Transform GetNearestTaggedObjectOld( string searchTag,  Transform otherTrans,  Transform ignore ){
	float nearestDistance = Mathf.Infinity;
	
	Transform nearestObjTran = null;

	GameObject[] searchObjs = GameObject.FindGameObjectsWithTag(searchTag);
	for(int i = 0;i < searchObjs.Length;i++){
		if(searchObjs[i].transform == otherTrans) continue;

		if(searchObjs[i].transform == ignore) continue;
			
		Vector3 searchObjPos 	= searchObjs[i].transform.position;
		float sqrDistance 		= (searchObjPos - otherTrans.position).sqrMagnitude;

		if(sqrDistance < nearestDistance){
			nearestObjTran 		= searchObjs[i].transform;
			nearestDistance 	= sqrDistance;
		}
	}
	
	return nearestObjTran;
}

public static Transform GetNearestTaggedObject( string searchTag,  Transform otherTrans,  Transform ignore ){
	float nearestDistance = Mathf.Infinity;
	Transform nearestObjTran = null;

	// Moves the bridge ray child to layer 2, Unity's Ignore Raycast layer, so the sweep passes
	// through it; afterwards it is set to layer 0.
	if(otherTrans.FindChild("BridgeRay") && otherTrans.FindChild("BridgeRay").FindChild("Bridge_ray")) otherTrans.FindChild("BridgeRay").FindChild("Bridge_ray").gameObject.layer = 2;
	
	// Casts 360 rays one degree apart in the XY plane from 0.2 units along the object's up axis.
	// The closest tagged hit wins, unless it is ignore, otherTrans or one of its descendants.
	for(int i = 0;i<360;i++) {
		
		RaycastHit hit;
		Vector3 origin = otherTrans.position + otherTrans.up*0.2f;
		origin.z = 0;
		if (Physics.Raycast (origin, Vector3.up * Mathf.Sin (i*Mathf.Deg2Rad) + Vector3.right * Mathf.Cos (i*Mathf.Deg2Rad), out hit)
				&& hit.collider.tag == searchTag
				&& hit.collider.transform != ignore) {
				
			//Daha önced bloğumuza denk gelip yine gelirse o bloğa checkpoint atma
			var tr = hit.transform;
			var breakTime = false;
			while(tr) {
				//if contains otherTrans
				if(otherTrans == tr) breakTime = true;
				tr = tr.parent;
			}
				
			if(breakTime == false && hit.distance < nearestDistance){
				nearestObjTran 		= hit.transform;
				nearestDistance 	= hit.distance;
			}
		}
	}
	
	if(otherTrans.FindChild("BridgeRay") && otherTrans.FindChild("BridgeRay").FindChild("Bridge_ray")) otherTrans.FindChild("BridgeRay").FindChild("Bridge_ray").gameObject.layer = 0;
	
	return nearestObjTran;
}

public static Transform GetNearestBrother( Transform otherTrans,  Transform ignore ){
	float nearestDistance = Mathf.Infinity;
	// Searches Block components anywhere under the parent, which must exist, and compares them by
	// squared distance.
	Component[] searchObjs = otherTrans.parent.GetComponentsInChildren(typeof(Block));
	Transform nearestObjTran = null;
	foreach(Block tblock in searchObjs){
		if(tblock.transform == otherTrans) continue;

		if(tblock.transform == ignore) continue;
			
		Vector3 searchObjPos 	= tblock.transform.position;
		float sqrDistance 		= (searchObjPos - otherTrans.position).sqrMagnitude;

		if(sqrDistance < nearestDistance){
			nearestObjTran 		= tblock.transform;
			nearestDistance 	= sqrDistance;
		}
	}
	return nearestObjTran;
}

public static void Resize(){
	var h_border = 0;
	var v_border = 0;

	w = 800;
	h = 500;
	var real_aspect = Screen.width / w;
	var target_aspect = Screen.height / h;
	// Scales uniformly by the height ratio and centres the canvas horizontally. On a 1600 by 800
	// screen the scale is 1.6 and the canvas is 1280 wide, so h_border is 160 pixels and b is 100
	// canvas units.
	h_border = (int)((Screen.width - Screen.width / real_aspect * target_aspect) / 2f);
	b = h_border / target_aspect;
	real_aspect = target_aspect;
	
	var newScale = new Vector3(real_aspect, target_aspect, 1);
	var newPosition = new Vector3(h_border, v_border, 0);
	
	GUI.matrix = Matrix4x4.TRS(newPosition, Quaternion.identity, newScale); 
}

public static Vector2 ResizePoint (Vector2 point){
	var h_border = 0;
	var v_border = 0;
	w = 800;
	h = 500;
	var real_aspect = Screen.width / w;
	var target_aspect = Screen.height / h;
	h_border = (int)((Screen.width - Screen.width / real_aspect * target_aspect) / 2f);
	b = h_border / target_aspect;
	real_aspect = target_aspect;
	
	var newScale = new Vector2(real_aspect, target_aspect);
	var newPosition = new Vector2(b, v_border);
	
	// Inverts Resize and flips y, because input runs bottom-up while GUI runs top-down. On a 1600
	// by 800 screen, point (160, 800) becomes canvas (0, 0).
	var newPoint = point / target_aspect - newPosition;
	
	newPoint.y = h - newPoint.y;
	
	return newPoint;
}

public static bool MultitouchButton (Rect rect, Texture texture, Texture texturePressed) {
	var isPressed = false;

	if(!texturePressed) texturePressed = texture;

	foreach(Touch touch in Input.touches){
		if(rect.Contains(ResizePoint(touch.position))) isPressed = true;
	}

	// Returns true on every frame that a touch or the held left mouse button is inside rect.
	if (Input.GetMouseButton (0) && rect.Contains(ResizePoint(Input.mousePosition))) isPressed = true;

	if(isPressed){
		if(texturePressed) GUI.DrawTexture(rect, texturePressed);
	}else{
		if(texture) GUI.DrawTexture(rect, texture);
	}

	return isPressed;
}

public static bool MultitouchButtonOnce (Rect rect, Texture texture, Texture texturePressed) {
	var isPressed = false;

	MultitouchButton(rect, texture, texturePressed);

	foreach(Touch touch in Input.touches){
		// Returns true only on the frame a touch begins or the left button goes down inside rect.
		if(touch.phase == TouchPhase.Began && rect.Contains(ResizePoint(touch.position))) isPressed = true;
	}

	if(Input.GetMouseButtonDown(0) && rect.Contains(ResizePoint(Input.mousePosition))) isPressed = true;

	return isPressed;
}

public static bool MultitouchButtonUp (Rect rect, Texture texture, Texture texturePressed) {
	var global = ((Global)(GameObject.FindGameObjectsWithTag("Global")[0].GetComponent(typeof(Global))));
	bool isPressed = false;
	
	MultitouchButton(rect, texture, texturePressed);

	// Returns true only for a left-button mouse-up GUI event inside rect; outside OnGUI,
	// Event.current is null and it returns false.
	if(Event.current != null && Event.current.button == 0 && Event.current.isMouse && Event.current.type == EventType.MouseUp && rect.Contains(ResizePoint(Input.mousePosition))) isPressed = true;

	return isPressed;
}

public static string TimeToString(float time) {
	// Negative and NaN times become 0. For example, 75.25 seconds gives "01:15:250".
	if(!(time >= 0)) time = 0;
	int minutes = Mathf.FloorToInt(time / 60);
	int seconds = Mathf.FloorToInt(time) - minutes * 60;
	int milis = Mathf.FloorToInt(time * 1000) - (minutes * 60 * 1000 + seconds * 1000);
	string niceTime = string.Format("{0:D2}:{1:D2}:{2:D3}", minutes, seconds, milis);
	
	return niceTime;
}

public static bool OnPc() {
	// True on non-handheld devices, except the OS X and Windows web players.
	if(
		SystemInfo.deviceType != DeviceType.Handheld
		&& Application.platform != RuntimePlatform.OSXWebPlayer
		&& Application.platform != RuntimePlatform.WindowsWebPlayer
	) return true;
	
	return false;
}

public static bool CheckForInternetConnection(){
    System.Net.WebClient myWebClient = null;
    System.IO.Stream myStream = null;
    try {
        myWebClient = new System.Net.WebClient();
        // This request blocks until it finishes. Any exception yields false, and both objects are
        // disposed either way.
        myStream = myWebClient.OpenRead(Global.serverUrl + "Hi.html");
        return true;
    } catch (System.Exception) {
        return false;
    } finally {
        if(myWebClient != null) myWebClient.Dispose();
        if(myStream != null) myStream.Dispose();
    }
}
}
