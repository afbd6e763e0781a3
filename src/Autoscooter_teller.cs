/*
 * Trigger zone at the kart counter. Any player who enters it, or stays while the ride is Idle,
 * arms the Autoscooter countdown. For the locally owned player it also shows the ride name and
 * fee, sets the GameButton flag and tracks that player, so that Update can show the wait time or
 * eject them.
 */
using UnityEngine;

public class Autoscooter_teller : MonoBehaviour {
    private Autoscooter _Autoscooter;
    public UILabel label;
    private bool enter_flag=false;
    private GameObject enter_player;
    private GameButton gameButton;
    // Use this for initialization
    void Start () {
        gameButton=Camera.main.GetComponent<GameButton>();
        _Autoscooter = transform.root.gameObject.GetComponent<Autoscooter>();
        label = GameObject.FindWithTag("Label_Time").GetComponent<UILabel>();
	}
	
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            // Called for every player before the ownership check, so remote players also arm the
            // countdown.
            _Autoscooter.OnTriggerEnter_Teller();
            PhotonView _PhotonView = other.GetComponent<PhotonView>();
            if (_PhotonView.isMine)
            {
                enter_flag = true;
                enter_player = other.gameObject;

                Ride_Name_And_Fee _Ride_Name_And_Fee = GameObject.FindWithTag("Label Ride Name And Fee").GetComponent<Ride_Name_And_Fee>();
               
                if (_Ride_Name_And_Fee)
                {
                    int _fee = Ride_Fee.Get_Ride_Fee("Autoscooter");
                    _Ride_Name_And_Fee.Set_Ride_Name_And_Fee("Manic Karts " + _fee + "Point");
                }
                

                gameButton.player_enter_teller_flag = true;
            }
        }
    }
    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player" && _Autoscooter.equipments_State == Equipments_State.Idle)
        {
            _Autoscooter.OnTriggerEnter_Teller();
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            PhotonView _PhotonView = other.GetComponent<PhotonView>();
            if (_PhotonView.isMine)
            {
                enter_flag = false;
                enter_player = null;
                label.text = null;

                gameButton.player_enter_teller_flag = false;
            }
        }
    }
    void Update()
    {
        if (enter_flag && enter_player)
        {
            if (_Autoscooter.equipments_State == Equipments_State.Idle)
            {
                // Shows text such as "Wait Time: 17", taken from the ride's truncated show_time.
                label.text = "Wait Time: " + _Autoscooter.show_time;
            }
            else if (_Autoscooter.equipments_State == Equipments_State.Playing)
            {
                label.text = null;
                // An unparented player is treated as not riding, so they are sent to
                // Get_Out_Position and their counter state is cleared as if they had left.
                if (enter_player.transform.parent == null)
                {
                    GameObject Debug_Get_Out_Position = transform.root.FindChild("Get_Out_Position").gameObject;
                    Debug.Log("Get_Out_Position: " + Debug_Get_Out_Position.GetComponent<Transform>());

                    enter_player.SendMessage("GetOut_NoRide", Debug_Get_Out_Position.GetComponent<Transform>(), SendMessageOptions.DontRequireReceiver);
                    OnTriggerExit(enter_player.collider);
                }

            }
        }
    }
}
