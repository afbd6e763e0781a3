/*
 * Acts as the ticket zone of a RideSchiffschaukel ride. Every Player-tagged collider that enters
 * notifies the ride, and staying inside while the ride is Idle notifies it again. For the locally
 * owned player it also records that player, shows the ride name and fee, and raises the GameButton
 * teller flag. Update then shows the wait time while Idle. Once the ride is Playing, a local
 * player with no parent is sent to Get_Out_Position and cleared, while a parented one starts
 * background track 2 once.
 */
using UnityEngine;

public class Pirate_boat_teller : MonoBehaviour
{
    /// <summary>
    /// Taken from the root object, so this trigger must sit inside the ride's hierarchy.
    /// </summary>
    private RideSchiffschaukel _RideSchiffschaukel;
    public UILabel label;
	bool enter_flag;
	GameObject enter_player;
	
	bool start_sound;
	
    private GameButton gameButton;
    
    // Use this for initialization
    void Start()
    {
        gameButton = Camera.main.GetComponent<GameButton>();
        _RideSchiffschaukel = transform.root.gameObject.GetComponent<RideSchiffschaukel>();
        // Replaced at Start by the shared Label_Time label, whatever was assigned in the
        // inspector.
        label = GameObject.FindWithTag("Label_Time").GetComponent<UILabel>();
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log("Breakdance_teller other: " + other);
        
        if (other.tag == "Player")
        {
            // Called for remote players too, before the ownership check below.
            _RideSchiffschaukel.OnTriggerEnter_Teller();

            PhotonView View = other.GetComponent<PhotonView>();
            // Every client runs this trigger for all players, so only the local player's entry
            // changes this client's UI and flags.
            if (View.isMine)
            {
				enter_flag = true;
				
                enter_player = other.gameObject;
				
				// Reset on each entry so the ride music is requested once per ride.
				start_sound = false;
				
				// Text
				Ride_Name_And_Fee ride_Name_And_Fee = GameObject.FindWithTag("Label Ride Name And Fee").GetComponent<Ride_Name_And_Fee>();
				if(ride_Name_And_Fee)
				{	
					int fee = Ride_Fee.Get_Ride_Fee("Pirate_boat");
					ride_Name_And_Fee.Set_Ride_Name_And_Fee("Viking " + fee + "Point");
				}
				
                gameButton.player_enter_teller_flag = true;
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player")
        {
            // Keeps notifying the ride for as long as a player stays inside while it is Idle.
            if (_RideSchiffschaukel.equipments_State == Equipments_State.Idle)
            {
                _RideSchiffschaukel.OnTriggerEnter_Teller();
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
		// The Unity object check also fails once the tracked player object has been destroyed.
		if(enter_flag && enter_player)
		{
			if(_RideSchiffschaukel.equipments_State == Equipments_State.Idle)
			{
				label.text = "Wait Time: " + _RideSchiffschaukel.show_time;
			}
			else if(_RideSchiffschaukel.equipments_State == Equipments_State.Playing)
			{
                label.text = null;
				
				// When the ride is Playing and the local player has no parent, it is ejected to
				// Get_Out_Position, and OnTriggerExit is called directly to clear the flags and
				// label as if the player had walked out.
				if(enter_player.transform.parent == null)
				{	
					GameObject get_out_pos = transform.root.Find("Get_Out_Position").gameObject;
					
					enter_player.SendMessage("GetOut_NoRide", get_out_pos.GetComponent<Transform>(), SendMessageOptions.DontRequireReceiver);
					
					OnTriggerExit(enter_player.collider);
				}
				else
				{
					// start_sound makes Set_Play 2 go out a single time per ride instead of every
					// frame.
					if(start_sound == false)
					{
						start_sound = true;
						
						GameObject.FindWithTag("Sound_BG").SendMessage("Set_Play", 2, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
    }
}
