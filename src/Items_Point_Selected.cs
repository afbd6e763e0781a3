/*
 * Button handler that asks its parent object, through SendMessage, to buy the point pack at index
 * item_number.
 */
using UnityEngine;

public class Items_Point_Selected : MonoBehaviour {

	public int item_number;

	public void Button_Press(){
		Debug.Log("====================Button_Press parent: " + transform.parent);
		GameObject go = transform.parent.gameObject;
		go.SendMessage("Buy_Point", item_number, SendMessageOptions.DontRequireReceiver);
	}
}
