/*
 * Localised dialog shown after the connection drops, with its text chosen by system language and
 * English as the fallback. Yes disconnects if still connected and asks the main camera to reload
 * the current scene through Move_Scene. No loads the default online scene instead.
 */
using UnityEngine;

public class Notice_Network : MonoBehaviour {
	
	UILabel label;
	
	void Start () {
		
		label = transform.Find("UILabel Content").GetComponent<UILabel>();
		switch (Application.systemLanguage){
			case SystemLanguage.Korean:
				label.text = "네트워크 연결이 끊어졌습니다. 다시 연결할까요?";
				break;
			case SystemLanguage.Japanese:
				label.text = "ネットワークに接続されていません。もう一度接続しますか？";
				break;
			case SystemLanguage.Spanish:
				label.text = "La conexion de red se ha perdido. Volver a conectar?";
				break;
			case SystemLanguage.German:
				label.text = "Netzwerksverbindung abgebrochen. Würden Sie wieder verbinden?";
				break;
			case SystemLanguage.Russian:
				label.text = "Сеть отключена.Ещё раз подключите к сети?";
				break;
			case SystemLanguage.Turkish:
				label.text = "Ağ bağlantısı kapatıldı. Tekrar bağlanmak ister misiniz?";
				break;
			case SystemLanguage.French:
				label.text = "Vous avez perdu votre connexion réseau? Essayez de vous connecter à nouveau.";
				break;
			default:
				label.text = "Your network is disconnected. Would you like to reconnect?";
				break;
		}
	}
	
	public void Button_Yes(){
		Destroy(gameObject);
		// Disconnecting before the scene change means no live connection carries into the reloaded
		// scene.
		if(PhotonNetwork.connected){
			
			PhotonNetwork.Disconnect();
		}
		Camera.mainCamera.SendMessage("Move_Scene", Application.loadedLevelName, SendMessageOptions.DontRequireReceiver);
	}

	public void Button_No(){

		Destroy(gameObject);

		Application.LoadLevel("ThemeparkOnline_Default");
	}
}
