/*
 * Sets the child camera's orthographic size to the larger of 480/width and 320/height.
 */
using UnityEngine;

public class NGUI_Resoultion : MonoBehaviour {

	void Start () {
	    Camera camera = gameObject.GetComponentInChildren<Camera>();
        float w =  480f/Screen.width;
        float h = 320f/Screen.height;
        float size = w > h ? w : h ;
    
        camera.orthographicSize = size;
	}
}
