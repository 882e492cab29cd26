using UnityEngine;

public class CameraController : MonoBehaviour {
	
	tk2dCamera mainCamera;
	void Awake () {
		if (camera.pixelWidth / camera.pixelHeight > 2/3f) {
			mainCamera = gameObject.GetComponent<tk2dCamera>();
			mainCamera.resolutionOverride[0].autoScaleMode = tk2dCameraResolutionOverride.AutoScaleMode.FitHeight;
		}
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
