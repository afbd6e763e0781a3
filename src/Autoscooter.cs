/*
 * Runs the bumper-car ride cycle, from Idle to Playing and back to Idle. The PhotonView owner
 * advances the timers, and other clients receive the state, timers and idle_flag through
 * OnPhotonSerializeView. Every client compares the state with last frame's copy to react to
 * transitions: the platform trigger is toggled, riders are told to get out, wagons are rebuilt and
 * ride music may start. Teller triggers arm the countdown through OnTriggerEnter_Teller, which is
 * relayed by RPC when it is called on a non-owner.
 */
using UnityEngine;

public class Autoscooter : MonoBehaviour {
    private PhotonView _PhotonView;
    public Equipments_State equipments_State = Equipments_State.Idle;
    /// <summary>
    /// Holds last frame's state; the transition checks below depend on it being updated at the end
    /// of every Update.
    /// </summary>
    private Equipments_State equipments_State_tmp;

    private float check_time = 0f;
    public float idle_time = 30f;
    public float play_time = 180f;
    /// <summary>
    /// Set by a teller trigger; the idle countdown only runs while it is true.
    /// </summary>
    private bool idle_flag = false;
    public int show_time = 0;
    private BoxCollider teller_collider;
    private bool player_ride_flag = false;

    void Start()
    {
        _PhotonView = GetComponent<PhotonView>();
        teller_collider = transform.FindChild("plattform").gameObject.GetComponent<BoxCollider>();
        Create_Wagen_Ready();
    }
    void Init_Wagen()
    {
        Debug.Log("Init_Wagen=========================");
        Create_Wagen_Ready();
    }
    void GetOut_Player()
    {
        Debug.Log("GetOut_Player=========================");
        gameObject.BroadcastMessage("GetOut", SendMessageOptions.DontRequireReceiver);
    }
    void Update()
    {
        if (_PhotonView.isMine)
        {
            if (equipments_State == Equipments_State.Idle && idle_flag)
            {
                check_time += Time.deltaTime;
                // The float is truncated for display, so idle_time 30 and check_time 12.4 give 17.
                show_time = (int)(idle_time - check_time);
                if (show_time <= 0)
                {
                    equipments_State = Equipments_State.Playing;
                    check_time = 0f;
                    show_time = (int)play_time;
                    idle_flag = false;
                    player_ride_flag = false;
                }
            }
            else if (equipments_State == Equipments_State.Playing)
            {
                // Checked once per ride: with no Wagen-tagged object, the timer jumps to
                // play_time, so show_time reaches 0 in this same frame and the ride returns to
                // Idle.
                if (!player_ride_flag)
                {
                    GameObject[] wagens = GameObject.FindGameObjectsWithTag("Wagen");
                    if (wagens.Length > 0)
                    {
                        player_ride_flag = true;
                    }
                    else
                    {
                        check_time = play_time;
                    }

                }
                check_time += Time.deltaTime;
                show_time = (int)(play_time - check_time);
                if (show_time <= 0)
                {
                    equipments_State = Equipments_State.Idle;
                    check_time = 0f;
                    show_time = (int)idle_time;
                }
            }
        }
        // On the change from Playing to Idle, the platform becomes a trigger again, riders are
        // sent GetOut and the wagons are recreated.
        if ((equipments_State_tmp == Equipments_State.Playing) && (equipments_State == Equipments_State.Idle))
        {
            teller_collider.isTrigger = true;
            GetOut_Player();
            Init_Wagen();
        }
        else if ((equipments_State_tmp == Equipments_State.Idle) && (equipments_State == Equipments_State.Playing))
        {
            teller_collider.isTrigger = false;
            GameObject _Character = GameObject.FindWithTag("Player");
            // Music changes only when a Player-tagged object sits under a root tagged Autoscooter.
            if (_Character && _Character.transform.root.gameObject.tag== "Autoscooter" )
            {
                GameObject Sound_BG = GameObject.FindWithTag("Sound_BG");
                if (Sound_BG)
                {
                    Sound_BG.SendMessage("Set_Play", 2, SendMessageOptions.DontRequireReceiver);
                }
            }
                
                
                
        }
        equipments_State_tmp = equipments_State;
    }
    void Create_Wagen_Ready()
    {
        // Only the owner destroys every Wagen_Ready and asks each Wagen_Respawn for a new wagon,
        // so other clients do not repeat the network destroy and respawn.
        if (_PhotonView.isMine)
        {
            Wagen_Ready[] wagen_readys = (Wagen_Ready[])FindObjectsOfType(typeof(Wagen_Ready));
            foreach (Wagen_Ready wagen_ready in wagen_readys)
            {
                PhotonNetwork.Destroy(wagen_ready.gameObject);
            }
            Wagen_Respawn[] wagen_respawns = (Wagen_Respawn[])FindObjectsOfType(typeof(Wagen_Respawn));
            foreach (Wagen_Respawn wagen_respawn in wagen_respawns)
            {
                wagen_respawn.Create_Wagen();
            }
        }

    }
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {

            // The read branch must take the values in this same order and with matching casts.
            stream.SendNext(equipments_State);
            stream.SendNext(check_time);
            stream.SendNext(show_time);
            stream.SendNext(idle_flag);
        }
        else
        {
            equipments_State = (Equipments_State)(int)stream.ReceiveNext();
            check_time = (float)stream.ReceiveNext();
            show_time = (int)stream.ReceiveNext();
            idle_flag = (bool)stream.ReceiveNext();
        }
    }
    public void OnTriggerEnter_Teller()
    {
        if (_PhotonView.isMine)
        {
            if (equipments_State == Equipments_State.Idle)
            {
                if (!idle_flag)
                {
                    idle_flag = true;
                }
            }
        }
        else
        {
            // Non-owners forward the request to the master client, which runs this method again.
            _PhotonView.RPC("Net_OnTriggerEnter_Teller", PhotonTargets.MasterClient, null);
        }
    }
    void TriggerExit(Collider other)
    {
        // Hands the collider to any OnTriggerExit handlers on the platform object.
        teller_collider.SendMessage("OnTriggerExit", other, SendMessageOptions.DontRequireReceiver);
    }
    [RPC]
    void Net_OnTriggerEnter_Teller()
    {
        OnTriggerEnter_Teller();
    }
}
