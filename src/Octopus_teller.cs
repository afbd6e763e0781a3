/*
 * Booth trigger for a ride whose RideOctopus component sits on the root object. Any player who
 * enters, or who stays while the ride is idle, notifies the ride. For the local player it also
 * shows the ride name and fee, sets the GameButton flag and starts tracking that player. Update
 * then shows the wait time while the ride is idle. Once it is playing, Update either ejects a
 * local player who is not seated or starts the ride sound once.
 */
using UnityEngine;

public class Octopus_teller : MonoBehaviour 
{
    private RideOctopus _RideOctopus;//游戏机的编号
    public UILabel label;//游戏等待时间
    private bool enter_flag;//播放游戏时间检测开关
    private GameObject enter_player;//进入游戏的自己
	private bool start_sound;

	GameButton gameButton;

    void Start () 
	{

		gameButton = Camera.main.GetComponent<GameButton>();

        _RideOctopus = transform.root.gameObject.GetComponent<RideOctopus>();

        //找到游戏等待时间这个游戏对象
        label = GameObject.FindWithTag("Label_Time").GetComponent<UILabel>();
    }
    //触发器
    void OnTriggerEnter(Collider other) 
	{
        Debug.Log("Breakdance_teller other: " + other);

        if (other.tag == "Player")
        {

            // Called for every tagged player, remote ones included, before the ownership check.
            _RideOctopus.OnTriggerEnter_Teller();

            PhotonView _PhotonView = other.GetComponent<PhotonView>();

            if (_PhotonView.isMine)
            {
                enter_flag = true;
                enter_player = other.gameObject;

				// Reset here so the ride sound plays once for each entry.
				start_sound = false;

				Ride_Name_And_Fee _Ride_Name_And_Fee = GameObject.FindWithTag("Label Ride Name And Fee").GetComponent<Ride_Name_And_Fee>();
				if(_Ride_Name_And_Fee){
					int ride_fee = Ride_Fee.Get_Ride_Fee("Octopus");
					_Ride_Name_And_Fee.Set_Ride_Name_And_Fee("The Kraken " + ride_fee + "Point");
				}

				gameButton.player_enter_teller_flag = true;
            }


        }

       
    }
    //触发器
    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player")
        {
            // Keeps notifying the ride on each stay event while a player waits and the ride is
            // idle.
            if (_RideOctopus.equipments_State == Equipments_State.Idle)
            {
                _RideOctopus.OnTriggerEnter_Teller();
            }
        }


    }
    //触发器
    void OnTriggerExit(Collider other)
    {

        if (other.tag == "Player")
        {
            PhotonView _PhotonView = other.GetComponent<PhotonView>();


            if (_PhotonView.isMine)
            {

                enter_flag = false;
                enter_player = null;
                // Clears the wait-time text when the local player leaves.
                label.text = null;

				gameButton.player_enter_teller_flag = false;

            }



        }
    }
    // Update is called once per frame
    void Update () 
	{
		if(enter_flag && enter_player){
			if(_RideOctopus.equipments_State == Equipments_State.Idle){
				label.text = "Wait Time: " + _RideOctopus.show_time;
			}else if(_RideOctopus.equipments_State == Equipments_State.Playing){
				label.text = null;
	            // A player with no parent once the ride is playing counts as not seated: it is
	            // sent to Get_Out_Position and the exit logic runs.
	            if(enter_player.transform.parent == null){
	                GameObject go = transform.root.Find("Get_Out_Position").gameObject;
					Debug.Log("Get_Out_Position: " + go.transform);
	                enter_player.SendMessage("GetOut_NoRide", go.transform, SendMessageOptions.DontRequireReceiver);
					
					
					// Runs the exit logic on the player's own collider, which clears enter_flag,
					// so this branch does not repeat on the next frame.
					OnTriggerExit(enter_player.collider);
	            }else{

					if(!start_sound){
						start_sound = true;
						// Sent only once per entry because start_sound guards it.
						GameObject.FindWithTag("Sound_BG").SendMessage("Set_Play", 4, SendMessageOptions.DontRequireReceiver);
					}

				}
			}
		}
	}

   
}
