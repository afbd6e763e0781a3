/*
 * Shows a confirmation popup whose text depends on star_popup_flag and the device language, and
 * returns input to the screen it covers when it closes. The code that opens the popup must call
 * Set_LoaedRoot before either button can be pressed. That call caches the covered screen's
 * UICamera and disables it, so clicks reach only the popup. Button_Yes and Button_No both
 * re-enable that camera as the popup goes away.
 */
using UnityEngine;

public class Popup : MonoBehaviour {
	public UICamera loaded_UICamera;
	public GameObject loaded_Popup;
	UILabel label;
	public bool star_popup_flag;
	// Use this for initialization
	void Start () {		
		label = transform.Find("UILabel Content").GetComponent<UILabel>();
		// With the flag false, the text says ordinary points are short and offers the purchase
		// screen. With it true, it says star points are short and are earned on rides. Any
		// language not listed gets the English text.
		if(!star_popup_flag)
		{
		switch (Application.systemLanguage) {
		case SystemLanguage.Korean:
			label.text = "포인트가 부족합니다. \n포인트 구매화면으로 이동하시겠습니까?";
			break;
		case SystemLanguage.Japanese:
			label.text = "スターポイントが足りません。ポイント購入ページに移動しますか？";
			break;
		case SystemLanguage.Spanish:
			label.text = "Falta punto. Te gustaria ir a la pantalla de compra?";
			break;
		case SystemLanguage.German:
			label.text = "Point ist nicht genug. Würden Sie kaufen?";
			break;
		case SystemLanguage.Russian:
			label.text = "Не хватает звёздных баллов.Перейдёте в экран для покупки баллов?";
			break;
		case SystemLanguage.Turkish:
			label.text = "Puanınız eksik. Puan satın almaya geçmek ister misiniz?";
			break;
		case SystemLanguage.French:
			label.text = "S’il vous manque des points, vous pourrez cliquer sur l’onglet achat de points?";
			break;
		default:
			label.text = "You don’t have enough points. Would you like to purchase more?";
			break;
				}
		}else{
			switch (Application.systemLanguage) {
			case SystemLanguage.Korean:
				label.text = "별 갯수가 부족합니다. \n별은 놀이기구를 타면 회득할 수 있습니다.";
				break;
			case SystemLanguage.Japanese:
				label.text = "スターポイントが足りません。スターポイントはアトラクションに乗るたびに獲得できます。";
				break;
			case SystemLanguage.Spanish:
				label.text = "Falta punto de la estrella. Podes optener la estrella subiendo a los juegos.";
				break;
			case SystemLanguage.German:
				label.text = "Sternspoint ist nicht genug. Das können Sie bekommen, wenn Sie mit Spielgerät spielen.";
				break;
			case SystemLanguage.Russian:
				label.text = "Не хватает звёздных баллов.Возможно приобретать звёздные баллы в каждый момент при посадке на развлечение.";
				break;
			case SystemLanguage.Turkish:
				label.text = "Yıldız Puanınız Eksik. Yıldız puanlarınızı her oyun aletlerine bindiğinizde elde edebilirsiniz.";
				break;
			case SystemLanguage.French:
				label.text = "S’il vous manque des points étoiles, vous pourrez en obtenir quand vous monterez dans une attraction.";
				break;
			default:
				label.text = "You don’t have enough star points. You can obtain more whenever you go on a ride.";
				break;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public void Button_Yes()
	{
		// Destroy only takes effect at the end of the frame, so the camera is still re-enabled and
		// the shop call still runs after this line.
		Destroy (gameObject);
		Set_LoaedRoot_UICamera (true);
		Item_Shop itemShop=GameObject.Find("Item_Shop").GetComponent<Item_Shop>();
		// Accepting hands off to the shop object found by name, so an object named Item_Shop must
		// exist in the scene.
		itemShop.Move_Point();
	}
	public void Button_No()
	{
		Set_LoaedRoot_UICamera (true);
		Destroy (gameObject);
	}
	public void Set_LoaedRoot(GameObject root)
	{
		Debug.Log("root: "+root.name);
	loaded_Popup = root.gameObject;
		// Takes the first UICamera found on the root or its children. Set_LoaedRoot_UICamera
		// dereferences it right after, so the root must hold one.
		loaded_UICamera = root.GetComponentInChildren<UICamera>();
		
		print("loaded_UICamera: "+loaded_UICamera) ;
		Set_LoaedRoot_UICamera(false);
	}
	void Set_LoaedRoot_UICamera(bool flag)
	{
		loaded_UICamera.enabled = flag;
	}
}
