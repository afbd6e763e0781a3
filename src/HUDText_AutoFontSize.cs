/*
 * Each frame, sets a label's font size from the mobile camera's zoom distance, clamped between a
 * third of its default size and the default, and uses the minimum once the label is at or beyond
 * maxDistance from the camera.
 */
using UnityEngine;
public class HUDText_AutoFontSize : MonoBehaviour{
	SimpleRpgCamera _SimpleRpgCamera;
	MobileSimpleRpgCamera _MobileSimpleRpgCamera;

	private UILabel label;
	private int default_size;
	private int half_size;
	private Camera gameCamera;
	private PhotonView _PhotonView;
	private string adUnitId = "AD_UNIT_ID_PLACEHOLDER";
	
	void Start () {
		gameCamera = Camera.main;
		_SimpleRpgCamera = Camera.main.GetComponent<SimpleRpgCamera>();
		_MobileSimpleRpgCamera = Camera.main.GetComponent<MobileSimpleRpgCamera>();
		label = GetComponent<UILabel>();
		default_size = label.defaultFontSize;
		half_size = default_size/3;
	}
	
	// Update is called once per frame
	void Update () {
		float distance = _MobileSimpleRpgCamera.distance;
		float maxDistance = _MobileSimpleRpgCamera.maxDistance;
		// Full size at a third of maxDistance, shrinking beyond it; e.g. default 30, max 30,
		// distance 20 gives 30/(20/10)=15.
		int font_size = (int)(default_size/(distance/(maxDistance/3)));
		if (font_size < half_size){
			font_size = half_size;
		}
		if (font_size > label.defaultFontSize){
			font_size = label.defaultFontSize;
		}
		
		float ground_z = Vector3.Distance(gameCamera.transform.position, transform.position); 
		if (ground_z >= maxDistance)
		{
			font_size = half_size;
		}
		label.fontSize = font_size;
	}
}
