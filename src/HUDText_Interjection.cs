using UnityEngine;

#if !UNITY_FLASH
[AddComponentMenu("NGUI/Examples/HUD Text")]
#endif
public class HUDText_Interjection : MonoBehaviour
{
	public GameObject prefab;
	public Transform lookAt;
	
    HUDText mText;
	
	public float show_time;
	public Transform player;
	public int fontSize = 13;
	public float show_time_max = 18;
	private float check_time;
	
	void Start (){
		if (HUDRoot.go == null){
		    Destroy(this);
			return;
		}
        GameObject child  = NGUITools.AddChild(HUDRoot.go, prefab);
        mText       = child.GetComponentInChildren<HUDText>();

        UIFollowTarget target = child.AddComponent<UIFollowTarget>();
        target.target = transform;
		
		show_time = Random.Range (1, show_time_max);
	}

	public void Set_hudText_Interjaction_ADD (string point){
		if (mText){
	 	   mText.Add(point, Color.yellow, 3, true);
		}
	}
	
	void Update (){
		if (player.parent != null){
			check_time += Time.deltaTime;
			if (check_time >= show_time){
				check_time = 0;
				show_time = Random.Range (1, show_time_max);
				Set_hudText_Interjaction_ADD ((Random.Range (0, 10)).ToString());
			}
		}
	}
}
