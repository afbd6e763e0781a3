using UnityEngine;

public class GameButton : MonoBehaviour
{
	public  GameObject  ItemShop;
	public  GameObject  ItemShop_Items;	
	public  GameObject  Buttons;
	private SimpleRpgCamera _SimpleRpgCamera;
	private MobileSimpleRpgCamera _MobileSimpleRpgCamera;
	public  UILabel     label_Player_Point;
	public  UILabel     label_Player_Star;
	private bool        player_Car_flag;
	private bool		player_Plane_flag;
	public  GameObject  button_Transforming;
	//---------------------------
	public  bool        player_enter_teller_flag;
	//---------------------------
	public  GameObject  button_camera_change;
	private bool        camera_change_flag;
	
	// Use this for initialization
	void Start ()
	{
		EncryptedPlayerPrefs.keys = new string[] { "KEY_PLACEHOLDER_1", "KEY_PLACEHOLDER_2", "KEY_PLACEHOLDER_3", "KEY_PLACEHOLDER_4", "KEY_PLACEHOLDER_5", "KEY_PLACEHOLDER_6", "KEY_PLACEHOLDER_7", "KEY_PLACEHOLDER_8", "KEY_PLACEHOLDER_9", "KEY_PLACEHOLDER_10", "KEY_PLACEHOLDER_11" };
		
		_SimpleRpgCamera = Camera.main.GetComponent<SimpleRpgCamera>();
		_MobileSimpleRpgCamera = Camera.main.GetComponent<MobileSimpleRpgCamera>();
		
		Set_PlayerPoint(0);
		Set_PlayerStar(0);

		int car_number = PlayerPrefs.GetInt("ITEMS_CAR_SELECTED");
		
		if(car_number > 0)
		{
			Set_Button_Transforming(true);
		}
		else
		{
			Set_Button_Transforming(false);
		}
		
		button_camera_change.SetActive(false);
		
	}
  	
	// ItemShop
	public void Button_ItemShop_On()
	{
		// 공지사항 있으면 Return
		GameObject notice = GameObject.FindWithTag("Notice");
		if(notice)
		{
			return;
		}
		// 팝업 있으면 Return
		GameObject Popup = GameObject.FindWithTag("Popup");
		if(Popup)
		{
			return;
		}
		
		ItemShop_On();
	}
	private void ItemShop_On()
	{
		Debug.Log("ItemShop_On================");
		ItemShop.SetActive(true);
		ItemShop.SendMessage("Set_Item_Player", SendMessageOptions.DontRequireReceiver);
		ItemShop.SendMessage("Set_Button_Focus", PlayerPrefs.GetInt("ITEMSHOP_BUTTON_FOCUS"), SendMessageOptions.DontRequireReceiver);
		ItemShop_Items.SetActive(true);
		Buttons.SetActive(false);
		ItemShop.SendMessage("Set_Point_And_Start", SendMessageOptions.DontRequireReceiver);
		
		_SimpleRpgCamera.Controllable = false;
		_MobileSimpleRpgCamera.Controllable = false;

		// 배너 광고 끄기
		GameObject admob = GameObject.FindWithTag("AdMob");
		if(admob)
		{
			admob.SendMessage("Hide_BannerView", SendMessageOptions.DontRequireReceiver);
		}
	}
	private void _ItemShop_On(int focus)
	{
		Debug.Log("_ItemShop_On focus "+focus);
		
		ItemShop_On();
		
		Item_Shop _Item_Shop = GameObject.Find("Item_Shop").GetComponent<Item_Shop>();
		if(focus == 0)
		{
			_Item_Shop.Move_Point();
		}
		else if(focus == 1)
		{
			_Item_Shop.Move_Ticket();
		}
	}
	public void Button_ItemShop_Point()
	{
		_ItemShop_On(0);
	}
	
	public void Button_ItemShop_Ticket()
	{
		_ItemShop_On(1);
	}
	
	public void Button_ItemShop_Exit()
	{
		// 팝업 있으면 Return
		GameObject Popup = GameObject.FindWithTag("Popup");
		if(Popup)
		{
			return;
		}
		
		ItemShop.SetActive(false);
		ItemShop_Items.SetActive(false);
		Buttons.SetActive(true);
		
		_SimpleRpgCamera.Controllable = true;
		_MobileSimpleRpgCamera.Controllable = true;
		Set_PlayerPoint(0);
		Set_PlayerStar(0);
		
		int car_number = PlayerPrefs.GetInt("ITEMS_CAR_SELECTED");
		
		if(car_number > 0)
		{
			Set_Button_Transforming(true);
		}

		// 배너 광고 다시 켜기
		GameObject admob = GameObject.FindWithTag("AdMob");
		if(admob)
		{
			admob.SendMessage("Show_BannerView", SendMessageOptions.DontRequireReceiver);
		}
		
		// 나왔을때 self 네트워크가 연결안됐으면 
		if(!PhotonNetwork.connected)
		{
			GameObject network = GameObject.Find("Network");
			if(network)
			{
				network.SendMessage("Set_Notice_Network", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
		
	/// <summary>
	/// 'Ride 놀이기구'에서 나가지 못하는 bug 수정하기
	/// </summary>
	void Set_player_enter_teller_flag(bool flag)
	{
		player_enter_teller_flag = flag;
	}
	
	// Car, Plane 변경 버튼
	void Set_Button_Transforming(bool flag)
	{
		button_Transforming.SetActive(flag);
	}
	void Set_player_Plane_flag(bool flag)
	{
		player_Plane_flag = flag;
	}
	public void Button_Change_Plane_Car()
	{
		if(player_enter_teller_flag) return;
		
		GameObject _player2 = GameObject.FindWithTag("Player");
		Debug.Log("0=============player2: " + _player2);
		
		Transform _player = GameObject.FindWithTag("Player").GetComponent<Transform>();
		Debug.Log("0=============player: " + _player.name);
		
		// Car에 타고 있으면 하지 않기
		if(_player.parent != null) return;
			
		// 비행기 -> 자동차
		if(player_Plane_flag)
		{
			GameObject.Find("Spawn_Player").SendMessage("Create_Player", _player);

			player_Plane_flag = false;
			
			// 아이템 창에서 구조 바꾸지 않았는지 체크
			int car_number = PlayerPrefs.GetInt("ITEMS_CAR_SELECTED");
			
			if(car_number <= 0)
			{
				Set_Button_Transforming(false);
			}
		}
		else
		{
			// 바꾸고 싶은 '차' 선택했는지 확인
			int car_number = PlayerPrefs.GetInt("ITEMS_CAR_SELECTED");
			
			// Transforming_Player가 기본 상태(비행기가 아닌 상태)
			if(!player_Car_flag)
			{
				// 바꾸고 싶은 '차' 선택했는지 확인
				if(car_number > 0)
				{
					Debug.Log("1=============player: " + _player.name);
					
					string[] car_name = new string[] {"Buggy", "Muscule", "Jeep", "Speed_Racer", "Bus", "Truck"};
					
					PhotonNetwork.Instantiate("Car/"+car_name[car_number-1],
											  _player.position,
											  _player.rotation,
											  0);
					
					Debug.Log("=============Button_Transforming 0");
					PhotonNetwork.Destroy(_player.gameObject);
					Debug.Log("=============Button_Transforming 1");
					
					player_Car_flag = true;
				}
			}
			// 자동차 -> 기본 상태
			else
			{
				GameObject.Find("Spawn_Player").SendMessage("Create_Player", _player);
				player_Car_flag = false;
			}
		}
	}
	void Set_player_Car_flag(bool flag)
	{
		player_Car_flag = flag;
	}
	
	void Set_PlayerPoint(int add)
	{
		int PLAYER_POINT = EncryptedPlayerPrefs.GetInt("PLAYER_POINT");
		
		PLAYER_POINT += add;
		
		EncryptedPlayerPrefs.SetInt("PLAYER_POINT", PLAYER_POINT);
		
		label_Player_Point.text = PLAYER_POINT.ToString();
		
		if(ItemShop.GetActive())
		{
			ItemShop.SendMessage("Set_Point_And_Start", SendMessageOptions.DontRequireReceiver);
		}
	}
	void Set_PlayerStar(int add)
	{
		int PLAYER_STAR = EncryptedPlayerPrefs.GetInt("PLAYER_STAR");
		
		PLAYER_STAR += add;
		
		EncryptedPlayerPrefs.SetInt("PLAYER_STAR", PLAYER_STAR);
		
		label_Player_Star.text  = PLAYER_STAR.ToString();
		
		if(ItemShop.GetActive())
		{
			ItemShop.SendMessage("Set_Point_And_Start", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	// Map
	public void Button_Map()
	{
		Buttons.SetActive(false);
		
		_SimpleRpgCamera.Controllable = false;
		_MobileSimpleRpgCamera.Controllable = false;
		
		GameObject obj = Instantiate(Resources.Load("Popup_Map", typeof(GameObject))) as GameObject;
		NGUITools.AddChild_NoCreateObject(PopupRoot.go, obj);
	}
	
	// Option
	public void Button_Option()
	{
		Buttons.SetActive(false);
		
		_SimpleRpgCamera.Controllable = false;
		_MobileSimpleRpgCamera.Controllable = false;
		
		GameObject obj = Instantiate(Resources.Load("Popup_Option", typeof(GameObject))) as GameObject;
		NGUITools.AddChild_NoCreateObject(PopupRoot.go, obj);
	}
	
	// Map
	void Button_Map_Exit()
	{
		Buttons.SetActive(true);
		
		_SimpleRpgCamera.Controllable = true;
		_MobileSimpleRpgCamera.Controllable = true;
	}	
	
	// Option
	void Button_Option_Exit()
	{
		Buttons.SetActive(true);

		_SimpleRpgCamera.Controllable = true;
		_MobileSimpleRpgCamera.Controllable = true;
	}
	
    // Screenshot
    public void Button_Screenshot()
	{
		// 'Master'는 못하게 하기 : 찍었을때 줄어듬
		if(PhotonNetwork.isMasterClient) return;
		
		if(Application.platform == RuntimePlatform.Android)
		{
#if UNITY_ANDROID
			// spit out the path for debugging
			string path = saveScreenshotToSDCard();
			Debug.Log("Button_SaveImage path: " + path );

			// save our screenshot to the default Android Gallery/Photos app
			bool didSave = EtceteraAndroid.saveImageToGallery( path, "Themepark" );
			
			// debug
			Debug.Log( "did save to gallery: " + didSave );
			
#endif
		}
	}
	void Set_Button_Change_Camera(bool flag)
	{
		button_camera_change.SetActive(flag);
		if(!flag)
		{
			camera_change_flag = false;
			Set_Change_Camera(false);
		}
	}
	public void Button_Change_Camera()
	{
		if(camera_change_flag)
		{
			camera_change_flag = false;
			Set_Change_Camera(false);
		}
		else
		{
			camera_change_flag = true;
			Set_Change_Camera(true);
		}	
	}
	
	void Set_Change_Camera(bool flag)
	{
		GameObject player = GameObject.FindWithTag("Player");
		
		if(player == null) return;
		
		Transform camera_target = player.gameObject.transform.Find("Camera_Target");
		if(camera_target == null) return;
		
		GameObject first_person_camera = camera_target.gameObject;
        
		if(first_person_camera == null) return;
		
		if(flag)
		{
			first_person_camera.gameObject.AddComponent("Camera");
	        Camera first_person_camera_camera = first_person_camera.gameObject.GetComponent<Camera>();
	        first_person_camera_camera.nearClipPlane = 1.4f;
	        first_person_camera_camera.farClipPlane  = 180f;
			
			ChatParticipant _ChatParticipant = player.transform.Find("Pivot").gameObject.GetComponent<ChatParticipant>();
			if(_ChatParticipant)
			{
				_ChatParticipant.Set_ChatParticipant_Visible(false);
			}
		}
		else
		{
			Camera first_person_camera_camera = first_person_camera.gameObject.GetComponent<Camera>();
			if(first_person_camera_camera)
			{
		        Destroy(first_person_camera_camera);
			}
			
			ChatParticipant _ChatParticipant = player.transform.Find("Pivot").gameObject.GetComponent<ChatParticipant>();
			if(_ChatParticipant)
			{
				_ChatParticipant.Set_ChatParticipant_Visible(true);
			}
		}
	}
	string saveScreenshotToSDCard()
	{
		// take a screenshot, save it to the Gallery/Photos and then tell the Android Media Scanner to scan it
		Texture2D tex = new Texture2D( Screen.width, Screen.height, TextureFormat.RGB24, false );
		tex.ReadPixels( new Rect( 0, 0, Screen.width, Screen.height ), 0, 0, false );
		byte[] pngData = tex.EncodeToPNG();
		Destroy( tex );
		string path = System.IO.Path.Combine( Application.persistentDataPath, "Themepark_" + Time.time.ToString() + ".png" );
		System.IO.File.WriteAllBytes( path, pngData );
		return path;
	}
	
	void Clear_Label_Time()
	{
		GameObject go = GameObject.FindWithTag("Label_Time");
		if(go)
		{
			go.SendMessage("Clear_Text", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void Move_Scene(string scene)
	{
		if(PhotonNetwork.connected) PhotonNetwork.Disconnect();
		Application.LoadLevel(scene);
	}
	
}
