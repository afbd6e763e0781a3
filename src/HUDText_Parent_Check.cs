/*
 * Keeps a networked floating text attached to its player. The owner records the parent's Photon
 * view ID and destroys the text across the network once the parent is gone. Remote copies are
 * moved under the HUD root, and on receiving the ID they find the matching view and follow its
 * Pivot child.
 */
using UnityEngine;

public class HUDText_Parent_Check : MonoBehaviour
{
	private GameObject parent;
	private bool check_flag;
	
	private PhotonView _PhotonView;
	private HUDText    _hudText;
	
	private bool      set_ID_flag;
	private int       parent_ID = -1;
	
	
	void Start()
	{
		_PhotonView = GetComponent<PhotonView>();
		_hudText    = GetComponent<HUDText>();
		
		if(!_PhotonView.isMine)
		{
			NGUITools.AddChild_NoCreateObject(HUDRoot.go, gameObject);
		}
	}

	void Set_Parent(GameObject _parent)
	{
		parent = _parent;
		check_flag = true;
		
		PhotonView PV = parent.GetComponent<PhotonView>();
		parent_ID = PV.viewID;
	}
	
	void Update()
	{
		// Owner이고 parent가 destroy되면 자기도 제거
		if(check_flag && _PhotonView.isMine && parent == null)
		{
			// check_flag keeps this from firing before Set_Parent has run, while parent is still
			// null by default.
			PhotonNetwork.Destroy(gameObject);
		}
	}
	
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if(stream.isWriting)
		{
			if(_hudText)
			{
				// Written as label text, parent ID, country text; the reading branch takes them in
				// the same order and with the same types.
				stream.SendNext(_hudText.Get_mList_Label());		
			
				stream.SendNext(parent_ID);
				
				stream.SendNext(_hudText.country.text);
			}
		}
		else
		{
			string label_text = (string)stream.ReceiveNext();
					
			parent_ID = (int)stream.ReceiveNext();
			
			string country_label_text = (string)stream.ReceiveNext();

			// All three values are read first; after the parent has been found, later updates,
			// country text included, are ignored.
			if(set_ID_flag) return;	
					
			if(parent_ID >= 0)
			{
				Search_viewID(label_text);
			}
			
			if(!string.IsNullOrEmpty(country_label_text))
			{
				if(_hudText)
				{
					_hudText.Set_Country_Label(country_label_text);
				}
			}
		}
	}
	
	void Search_viewID(string ID)
	{
		Debug.Log("Search_viewID=======================: " + parent_ID);
		
		PhotonView[] photonViews = FindObjectsOfType(typeof(PhotonView)) as PhotonView[];
		
		foreach (PhotonView photonView in photonViews)
		{
			if(photonView.viewID == parent_ID)
			{
				Debug.Log("Search_viewID=======================END");
				
				Debug.Log("photonView.gameObject.transform: " + photonView.gameObject.transform.Find("Pivot"));
				gameObject.AddComponent<UIFollowTarget>();
				gameObject.GetComponent<UIFollowTarget>().target = photonView.gameObject.transform.Find("Pivot");
				
				_hudText = GetComponent<HUDText>();
				
				_hudText.Set_mList_Label(ID);

				set_ID_flag = true;
				
				break;
			}
		}
	}
	
}
