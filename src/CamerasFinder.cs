using UnityEngine;

public static class CamerasFinder{

	/// <summary>
	/// Gives the first enabled camera in Camera.allCameras order, or null when there is none.
	/// </summary>
	public static Camera ActiveCamera(){
		
		foreach (Camera go in Camera.allCameras){
			if (go.enabled){ 
				return go;
			}
		}
		return null;
	}

	/// <summary>
	/// Picks the camera with the smallest z; ties keep the earlier one, and no cameras gives null.
	/// </summary>
	public static Camera FirstCamera(){
		Camera cam = null;
		foreach (Camera go in Camera.allCameras){
			if (cam == null){
				cam = go;
			}
			if (go.transform.position.z < cam.transform.position.z){
				cam = go;
			}
		} 
		return cam;
	}
}
