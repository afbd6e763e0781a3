/*
 * Localised "not enough points" dialog: Start fills the content label by system language, with
 * English as the fallback. Yes asks the main camera to open the item shop with argument 0 and then
 * closes the dialog; No only closes it.
 */
using UnityEngine;

public class Notice : MonoBehaviour {
	
	UILabel label;

	void Start () {

		label = transform.Find("UILabel Content").GetComponent<UILabel>();
		switch (Application.systemLanguage){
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
	}
	
	void Update () {
	
	}

	public void Button_Yes(){
		Debug.Log("Button_Yes=======");
		Camera.main.SendMessage("_ItemShop_On", 0, SendMessageOptions.DontRequireReceiver);
		// Destroy happens at the end of the frame, after the message above has been sent.
		Destroy(gameObject);
	}

	public void Button_No(){
		Destroy(gameObject);
	}
}
