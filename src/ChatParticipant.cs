using UnityEngine;

#if !UNITY_FLASH
[AddComponentMenu("NGUI/Examples/Chat Participant")]
#endif
public class ChatParticipant : MonoBehaviour
{
	public GameObject prefab;
	public Transform lookAt;
	
	PhotonView _PhotonView;

    HUDText mText;
	GameObject child;
    
    public HUDText hudText { get { return mText; }}

    void Start(){
		if (HUDRoot.go == null){
		    Destroy(this);
			return;
		}
		_PhotonView = gameObject.transform.root.gameObject.GetComponent<PhotonView>();
		Debug.Log("_PhotonView: " + _PhotonView.isMine);
		if( _PhotonView.isMine ){
			GameObject child_  = PhotonNetwork.Instantiate( prefab.name, Vector3.zero, Quaternion.identity, 0 );
		    child      = NGUITools.AddChild_NoCreateObject(HUDRoot.go, child_);
	        mText      = child.GetComponentInChildren<HUDText>();
			
	        UIFollowTarget target = child.AddComponent<UIFollowTarget>();
	        target.target = transform;
			
	        child.SendMessage("Set_Parent", gameObject.transform.root.gameObject, SendMessageOptions.DontRequireReceiver );
			child.SendMessage("Set_Master_Player", true, SendMessageOptions.DontRequireReceiver );
			
	        Set_hudText_ADD( PlayerPrefs.GetString("LOGIN_ID"), PlayerPrefs.GetString("COUNTRY") );
		}
    }
    
    public void Set_hudText_ADD(string _ID, string _Country) {
		int len = _ID.Length;
		if (18 <= len){
			_ID = _ID.Substring(0, 18);
		}

		if (mText){
			mText.Add(_ID, Color.white, 86400, false);
			mText.country.text = _Country;
		}
    }
    
    public void Set_ChatParticipant_Visible(bool flag) {
		Debug.Log ("Set_ChatParticipant_Visible===================");
		if (child){
			Debug.Log ("child===================");
			UIFollowTarget _UIFollowTarget = child.GetComponent<UIFollowTarget>();
			if( _UIFollowTarget ){
				_UIFollowTarget.isVisible = flag;
				Debug.Log ("_UIFollowTarget===================" + _UIFollowTarget.isVisible);
			}
		}
    }
    
}
