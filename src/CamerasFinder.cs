/*
 * Picks one camera from Camera.allCameras, either the first enabled one or the one with the lowest
 * world z, returning null if there are none.
 */
using UnityEngine;

public static class CamerasFinder{

	public static Camera ActiveCamera(){
		
		foreach (Camera camera in Camera.allCameras){
			if (camera.enabled){ 
				return camera;
			}
		}
		return null;
	}

	public static Camera FirstCamera(){
		Camera cam = null;
		foreach (Camera camera in Camera.allCameras){
			if (cam == null){
				cam = camera;
			}
			// Ties keep the earlier camera.
			if (camera.transform.position.z < cam.transform.position.z){
				cam = camera;
			}
		} 
		return cam;
	}
}
