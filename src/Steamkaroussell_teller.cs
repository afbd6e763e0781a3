/*
 * Ticket zone for a RideDampfkarussell ride. Every player entering, or staying while the ride is
 * Idle, notifies the ride. Only the locally owned player is tracked: it gets the ride name and fee
 * text, the GameButton teller flag and a wait time label while Idle. Once the ride is Playing, a
 * tracked player with no parent is ejected to Get_Out_Position and cleared. Otherwise background
 * track 3 is requested once.
 */
using UnityEngine;

public class Steamkaroussell_teller : MonoBehaviour
{
    /// <summary>
    /// Looked up on the root object, so this trigger must be inside the carousel's hierarchy.
    /// </summary>
    private RideDampfkarussell _RideDampfkarussell;
    public UILabel label;
    
	bool enter_flag;
	GameObject enter_player;
	
	bool start_sound;
	
    private GameButton gameButton;

    // Use this for initialization
    void Start()
    {
        gameButton = Camera.main.GetComponent<GameButton>();
        _RideDampfkarussell = transform.root.gameObject.GetComponent<RideDampfkarussell>();
        // The shared Label_Time label replaces any inspector value at Start.
        label = GameObject.FindWithTag("Label_Time").GetComponent<UILabel>();
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log("Breakdance_teller other: " + other);
        
        if (other.tag == "Player")
        {
            // Runs for remote players as well, ahead of the ownership check.
            _RideDampfkarussell.OnTriggerEnter_Teller();

            PhotonView View = other.GetComponent<PhotonView>();
            // Each client sees every player enter, so only its own player may change its UI and
            // flags.
            if (View.isMine)
            {
				enter_flag = true;
				
                enter_player = other.gameObject;
				
				// Cleared per entry so the music request is sent once for each ride.
				start_sound = false;
				
				// Text
				Ride_Name_And_Fee ride_Name_And_Fee = GameObject.FindWithTag("Label Ride Name And Fee").GetComponent<Ride_Name_And_Fee>();
				if(ride_Name_And_Fee)
				{	
					int fee = Ride_Fee.Get_Ride_Fee("Steamkaroussell");
					ride_Name_And_Fee.Set_Ride_Name_And_Fee("Winter carousel " + fee + "Point");
				}
				
                gameButton.player_enter_teller_flag = true;
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player")
        {
            // Repeats the ride notification for a player still inside while the ride waits in
            // Idle.
            if (_RideDampfkarussell.equipments_State == Equipments_State.Idle)
            {
                _RideDampfkarussell.OnTriggerEnter_Teller();
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            PhotonView photonView = other.GetComponent<PhotonView>();

            if (photonView.isMine)
            {
				enter_flag = false;
				
				enter_player = null;

                label.text = null;
				
                gameButton.player_enter_teller_flag = false;
            }
        }
    }

    void  Update()
    {
		// Also false once the tracked object is destroyed, because of the Unity object check.
		if(enter_flag && enter_player)
		{
			if(_RideDampfkarussell.equipments_State == Equipments_State.Idle)
			{
				label.text = "Wait Time: " + _RideDampfkarussell.show_time;
			}
			else if(_RideDampfkarussell.equipments_State == Equipments_State.Playing)
			{
                label.text = null;
				
				// A local player with no parent during Playing is sent to Get_Out_Position, and
				// calling OnTriggerExit directly resets the flags and label.
				if(enter_player.transform.parent == null)
				{	
					GameObject get_out_pos = transform.root.Find("Get_Out_Position").gameObject;
					Debug.Log("Get_Out_Position: " + get_out_pos.GetComponent<Transform>());
					
					enter_player.SendMessage("GetOut_NoRide", get_out_pos.GetComponent<Transform>(), SendMessageOptions.DontRequireReceiver);
					
					OnTriggerExit(enter_player.collider);
				}
				else
				{
					// Guards Set_Play 3 so it is sent only once per ride rather than every frame.
					if(start_sound == false)
					{
						start_sound = true;
						
						GameObject.FindWithTag("Sound_BG").SendMessage("Set_Play", 3, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
    }
}
