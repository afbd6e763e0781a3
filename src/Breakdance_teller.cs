/*
 * Counter trigger for the Jet Screem ride, backed by RideBreakdancer. Every player who enters, or
 * who remains while the ride is Idle, arms its countdown. For the locally owned player it also
 * shows the name and fee, raises the GameButton flag and keeps a wait-time label updated. When the
 * ride is Playing, that player is ejected if unparented; otherwise background track 2 is requested
 * once per entry.
 */
using UnityEngine;

public class Breakdance_teller : MonoBehaviour {
    private RideBreakdancer _RideBreakdancer;
    public UILabel label;
    /// <summary>
    /// enter_flag and start_sound rely on their default of false until the first local entry.
    /// </summary>
    private bool enter_flag;
    private GameObject enter_player;
    private bool start_sound;
    private GameButton gameButton;
    // Use this for initialization
    void Start()
    {
        gameButton = Camera.main.GetComponent<GameButton>();
        _RideBreakdancer = transform.root.gameObject.GetComponent<RideBreakdancer>();
        label = GameObject.FindWithTag("Label_Time").GetComponent<UILabel>();
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log("Breakdance_teller other: "+other);
        if (other.tag == "Player")
        {
            // Called regardless of ownership, so any player's arrival starts the countdown.
            _RideBreakdancer.OnTriggerEnter_Teller();
            PhotonView _PhotonView = other.GetComponent<PhotonView>();
            if (_PhotonView.isMine)
            {
                enter_flag = true;
                enter_player = other.gameObject;
                start_sound = false;

                Ride_Name_And_Fee _Ride_Name_And_Fee = GameObject.FindWithTag("Label Ride Name And Fee").GetComponent<Ride_Name_And_Fee>();

                if (_Ride_Name_And_Fee)
                {
                    int _fee = Ride_Fee.Get_Ride_Fee("Breakdance");
                    _Ride_Name_And_Fee.Set_Ride_Name_And_Fee("Jet Screem " + _fee + "Point");
                }
                // Tells GameButton that the local player is at a counter; OnTriggerExit clears the
                // flag.
                gameButton.player_enter_teller_flag = true;
            }
        }
    }
    void OnTriggerStay(Collider other)
    {
        // Re-arms on each physics step while Idle, so a waiting player restarts the countdown
        // after each ride.
        if (other.tag == "Player" && _RideBreakdancer.equipments_State == Equipments_State.Idle)
        {
            _RideBreakdancer.OnTriggerEnter_Teller();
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
            if (_RideBreakdancer.equipments_State == Equipments_State.Idle)
            {
                label.text = "Wait Time: " + _RideBreakdancer.show_time;
            }
            else if (_RideBreakdancer.equipments_State == Equipments_State.Playing)
            {
                label.text = null;
                // An unparented player did not get attached to the ride, so they are moved to
                // Get_Out_Position, and OnTriggerExit resets this counter's state and label.
                if (enter_player.transform.parent == null)
                {
                        GameObject Debug_Get_Out_Position = transform.root.FindChild("Get_Out_Position").gameObject;
                        Debug.Log("Get_Out_Position: "+Debug_Get_Out_Position.GetComponent<Transform>());
                    
                    enter_player.SendMessage("GetOut_NoRide", Debug_Get_Out_Position.GetComponent<Transform>(), SendMessageOptions.DontRequireReceiver);
                    OnTriggerExit(enter_player.collider);
                }
                else
                {
                    // Reached every frame while the player is seated; start_sound makes the music
                    // request happen only once.
                    if (!start_sound)
                    {
                        start_sound = true;
                        GameObject Sound_BG = GameObject.FindWithTag("Sound_BG");
                        Sound_BG.SendMessage("Set_Play", 2, SendMessageOptions.DontRequireReceiver);
                    }
                }

            }
        }
    }
}
