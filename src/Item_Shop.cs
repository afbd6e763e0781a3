/*
 * Runs the item shop panel, where each of seven tabs, 0 Point through 6 Car, indexes both a prefab
 * name and a root object. Selecting a tab moves the highlight over its button, saves the index to
 * PlayerPrefs and replaces the shown item list with a new instance of that prefab. Start restores
 * the saved tab, and the point and star labels show the encrypted saved values.
 */
using UnityEngine;

public class Item_Shop : MonoBehaviour
{
	public Transform button_focus;
	public Transform[] buttons;
	private string[] items_prefab;
	private GameObject loaded_item;
	private GameObject[] Items_Root;

	private UILabel label_pont;
	private UILabel label_star;
	
	public GameObject[] item_Players;

	
	void Awake()
	{
		label_pont = transform.Find("Sprite Point").GetComponentInChildren<UILabel>();
		label_star = transform.Find("Sprite Star").GetComponentInChildren<UILabel>();
	}
	
	
	// Use this for initialization
	void Start ()
	{
		Set_Item_Player();
		
		// Assigned before Set_Point_And_Start, which reads encrypted values.
		EncryptedPlayerPrefs.keys = new string[] { "KEY_PLACEHOLDER_1", "KEY_PLACEHOLDER_2", "KEY_PLACEHOLDER_3", "KEY_PLACEHOLDER_4", "KEY_PLACEHOLDER_5", "KEY_PLACEHOLDER_6", "KEY_PLACEHOLDER_7", "KEY_PLACEHOLDER_8", "KEY_PLACEHOLDER_9", "KEY_PLACEHOLDER_10", "KEY_PLACEHOLDER_11" };
		
		Set_Point_And_Start();

		// 'Item_Shop' 켜질때마다 버튼 위치 보정
		int ITEMSHOP_BUTTON_FOCUS = PlayerPrefs.GetInt("ITEMSHOP_BUTTON_FOCUS");
		Debug.Log("button_focus===========: "+ITEMSHOP_BUTTON_FOCUS);
		
		// 초기 아이템 Items_Point, items prefab 이름
		items_prefab = new string[] {"Items_Point", "Items_Pass", "Items_Hair", "Items_Cloth", "Items_Accessory", "Items_Pet", "Items_Car"};
		
		// Must keep the same order as items_prefab, since Load_Item_list indexes both with one
		// number.
		Items_Root = new GameObject[] {ItemsRoot_Point.go, ItemsRoot_Pass.go, ItemsRoot_Hair.go, ItemsRoot_Cloth.go,
									   ItemsRoot_Accessory.go, ItemsRoot_Pet.go, ItemsRoot_Car.go};
		
		Set_Button_Focus(ITEMSHOP_BUTTON_FOCUS);
	}
	
	void Set_Item_Player()
	{
		// Types other than 0 and 1 leave both models as they are.
		int player_type = PlayerPrefs.GetInt("PLAYER_TYPE");
		Debug.Log("==================Set_Item_Player player_type: "+player_type);
		
		// 남자
		if(player_type == 0)
		{
			item_Players[0].SetActive(true);
			item_Players[1].SetActive(false);
		}
		// 여자
		else if(player_type == 1)
		{
			item_Players[1].SetActive(true);
			item_Players[0].SetActive(false);
		}
	}
	
	// Item Shop On/Off : Point, Ticket
	void Set_Button_Focus(int focus)
	{
		// 팝업 있으면 Return
		GameObject Popup = GameObject.FindWithTag("Popup");
		// While a popup is open the tab neither moves nor loads; Move_Point and Move_Ticket skip
		// this check.
		if(Popup)
		{
			return;
		}
		
		// Only x follows the chosen button, so the highlight moves along the row and keeps its own
		// height and depth.
		button_focus.position = new Vector3(buttons[focus].position.x, 
											button_focus.position.y, 
											button_focus.position.z);
		
		// 버튼 위치 저장하기				
		PlayerPrefs.SetInt("ITEMSHOP_BUTTON_FOCUS", focus);
		
		// items_prefab 로딩하기
		Load_Item_list(focus);
	}
	
	public void Button_Point()
	{
		Set_Button_Focus(0);
	}
	
	public void Move_Point()
	{
		Debug.Log("Move_Point====================");
		button_focus.position = new Vector3(buttons[0].position.x, 
											button_focus.position.y, 
											button_focus.position.z);
		
		// 버튼 위치 저장하기				
		PlayerPrefs.SetInt("ITEMSHOP_BUTTON_FOCUS", 0);
		
		// items_prefab 로딩하기
		Load_Item_list(0);
	}
	
	public void Move_Ticket()
	{
		Debug.Log("Move_Ticket====================");
		button_focus.position = new Vector3(buttons[1].position.x, 
											button_focus.position.y, 
											button_focus.position.z);
		
		// 버튼 위치 저장하기				
		PlayerPrefs.SetInt("ITEMSHOP_BUTTON_FOCUS", 1);
		
		// items_prefab 로딩하기
		Load_Item_list(1);
	}
	
	public void Button_Pass()
	{
		Set_Button_Focus(1);
	}

	public void Button_Hair()
	{
		Set_Button_Focus(2);
	}

	public void Button_Cloth()
	{
		Set_Button_Focus(3);
	}

	public void Button_Accessory()
	{
		Set_Button_Focus(4);
	}

	public void Button_Pet()
	{
		Set_Button_Focus(5);
	}

	public void Button_Car()
	{
		Set_Button_Focus(6);
	}
	
	// items_prefab 로딩하기
	public void Load_Item_list(int number)
	{
		// 생성되있으면 지우기 : DestroyImmediate
		if(loaded_item)
		{
			// DestroyImmediate removes the old list at once, so only one list exists when the new
			// one is added.
			DestroyImmediate(loaded_item);
		}
		
		// Before Start builds items_prefab, a call only removes the old list and loads nothing.
		if(items_prefab == null) return;
		
		Debug.Log("number: "+number);
		string resources_load_name = items_prefab[number];
		Debug.Log("resources_load_name: "+resources_load_name);
		
		// 머리, 옷일때는 성별 구분
		if(number == 2 || number == 3)
		{
			int player_type = PlayerPrefs.GetInt("PLAYER_TYPE");
			Debug.Log("=============Load_Item_list player_type: "+player_type);
		
			// 여자는 뒤에 _GIRL를 붙인다
			if(player_type == 1)
			{
				// Example: number 3 with player type 1 loads Items_Cloth_GIRL; with type 0,
				// Items_Cloth.
				resources_load_name = resources_load_name + "_GIRL";
			}
		}
		
		loaded_item = Instantiate(Resources.Load(resources_load_name , typeof(GameObject))) as GameObject;
		
		NGUITools.AddChild_NoCreateObject(Items_Root[number], loaded_item);
	}

	public void Set_Point(int point)
	{
		label_pont.text = point.ToString();
	}

	public void Set_Star(int point)
	{
		label_star.text = point.ToString();
	}
	
	public void Set_Point_And_Start()
	{
		// GameButton sends this after each point or star update while the shop is active, so the
		// values are read again on every call.
		Set_Point(EncryptedPlayerPrefs.GetInt("PLAYER_POINT"));
		Set_Star(EncryptedPlayerPrefs.GetInt("PLAYER_STAR"));
	}
	
}
