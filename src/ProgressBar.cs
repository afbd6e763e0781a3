using UnityEngine;

public class ProgressBar : MonoBehaviour {
	
	UISlider slider;
	float fTime = 0.0f;
	
	
	// Use this for initialization
	void Start () {
		slider = GetComponent<UISlider>();
		
		
	}
	
	// Update is called once per frame
	void Update () {
		
		fTime+=Time.deltaTime;
		if(fTime >= 1 )
			fTime = 0.0f;
		slider.sliderValue = fTime;
		
		
			
			
			
	}
	
}
