using UnityEngine;

#if !UNITY_FLASH
[AddComponentMenu("NGUI/Examples/HUD Text")]
#endif
public class HUDText_Point : MonoBehaviour{
	public GameObject prefab;
	public Transform lookAt;
    HUDText mText;
	void Start (){
		PhotonView _PhotonView = gameObject.transform.root.gameObject.GetComponent<PhotonView>();
		if( !_PhotonView.isMine ){
		    Destroy(this);
			return;
		}
		
		if (HUDRoot.go == null){
		    Destroy(this);
			return;
		}
        GameObject child  = NGUITools.AddChild(HUDRoot.go, prefab);
        mText       = child.GetComponentInChildren<HUDText>();
        UIFollowTarget target = child.AddComponent<UIFollowTarget>();
        target.target = transform;
    }
    
    public void Set_hudText_Point_ADD (string point){
		Debug.Log("Set_hudText_Point_ADD: " + point);
		Debug.Log("mText: " + mText);
		if (mText){
		  	mText.Add(point, Color.yellow, 0.5f, false);
		}
    }
}
