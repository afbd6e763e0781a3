/*
 * Lets the player pick a Photon region and a theme, saves both choices in PlayerPrefs, and
 * reconnects to the Photon master server after every change. State passes through PlayerPrefs
 * rather than fields. The region buttons write MASTER_SERVER, and Set_Server turns that index into
 * a host name stored under MASTER_SERVER_ADDRESS. Connection_Server then reads that address and
 * the APPVERSION index to choose the version string. The theme buttons skip Set_Server because the
 * host stays the same. Room list updates sum player counts into a label, Update shows the
 * connection state every frame, and pausing the app disconnects.
 */
using UnityEngine;

public class Option : MonoBehaviour
{
    public string appID = "YOUR_PHOTON_APP_ID"; // you get this id from your PhotonCloud Dashboard
    public int port = 5055;
    public UIToggle[] toggle_Server;
    public UIToggle[] toggle_Theme;
    public UILabel label_Player_Count;
    /// <summary>
    /// Indexed by the saved APPVERSION, so it needs an entry for every index the theme buttons save
    /// (0 to 4).
    /// </summary>
    public string[] appVersion;
    public int user_count = 0;
    public UILabel label_Network_State;

    /// <summary>
    /// Cached copy of the MASTER_SERVER pref; Set_Server reloads it before mapping it to a host.
    /// </summary>
    private int select_master_server;
    private int select_appVersion;

    // Use this for initialization
    void Start()
    {
        // GetInt returns 0 for a key never saved, so a first run selects the first region and
        // first theme toggle; a saved index beyond either toggle array would throw here.
        select_master_server = PlayerPrefs.GetInt("MASTER_SERVER");
        select_appVersion = PlayerPrefs.GetInt("APPVERSION");

        Debug.Log("select_master_server: " + select_master_server);

        toggle_Server[select_master_server].value = true;
        toggle_Theme[select_appVersion].value = true;
        // Set_Server must run first because Connection_Server reads MASTER_SERVER_ADDRESS, which
        // Set_Server writes.
        Set_Server();
        Connection_Server();
    }

    private void Connection_Server()
    {
        // Drops any current or pending connection so a region or theme switch always starts from a
        // disconnected client.
        if (PhotonNetwork.connectionState != ConnectionState.Disconnected)
        {
            PhotonNetwork.Disconnect();
        }

        Debug.Log("MASTER_SERVER_ADDRESS: " + PlayerPrefs.GetString("MASTER_SERVER_ADDRESS"));

        // Clears the count so the label shows 0 until the new server's room list arrives.
        user_count = 0;
        label_Player_Count.text = user_count.ToString();

        Debug.Log(appVersion[PlayerPrefs.GetInt("APPVERSION")]);
        // Uses the saved host, the inspector port and the version string picked by the theme
        // index, e.g. APPVERSION 2 sends appVersion[2]; Photon keeps clients with different
        // version strings apart, so each theme sees its own rooms.
        PhotonNetwork.ConnectToMaster(PlayerPrefs.GetString("MASTER_SERVER_ADDRESS"), port, appID, appVersion[PlayerPrefs.GetInt("APPVERSION")]);
    }

    // Update is called once per frame
    void Update()
    {
        // Shows the ConnectionState enum name, e.g. Connected or Disconnected, refreshed every
        // frame.
        label_Network_State.text = PhotonNetwork.connectionState.ToString();
    }

    /// <summary>
    /// Photon room list callback; it recounts from zero each time, so rooms holding 3 and 2 players
    /// show 5 rather than adding to an older total.
    /// </summary>
    void  OnReceivedRoomListUpdate()
    {
        Debug.Log("OnReceivedRoomListUpdate============");

		user_count = 0;
		
        foreach(RoomInfo info in PhotonNetwork.GetRoomList())
		{
			user_count += info.playerCount;
		}

		label_Player_Count.text = user_count.ToString();
    }

    /// <summary>
    /// Each region button saves its index (0 to 4), remaps it to a host through Set_Server and
    /// reconnects.
    /// </summary>
    public void Button_US()
    {
        Debug.Log("Button_US===========================");

        PlayerPrefs.SetInt("MASTER_SERVER", 0);
        Set_Server();
        Connection_Server();
    }

    public void Button_EU()
    {
        Debug.Log("Button_EU===========================");

        PlayerPrefs.SetInt("MASTER_SERVER", 1);
        Set_Server();
        Connection_Server();
    }

    public void Button_ASIA()
    {
        Debug.Log("Button_EU===========================");

        PlayerPrefs.SetInt("MASTER_SERVER", 2);
        Set_Server();
        Connection_Server();
    }

    public void Button_JAPAN()
    {
        Debug.Log("Button_EU===========================");

        PlayerPrefs.SetInt("MASTER_SERVER", 3);
        Set_Server();
        Connection_Server();
    }

    public void Button_AUSTRALIA()
    {
        Debug.Log("Button_EU===========================");

        PlayerPrefs.SetInt("MASTER_SERVER", 4);
        Set_Server();
        Connection_Server();
    }

    /// <summary>
    /// Theme buttons only change APPVERSION; the host is unchanged, so they reconnect without
    /// calling Set_Server.
    /// </summary>
    public void Button_FrozenLand()
    {
        Debug.Log("Button_FrozenLand===========================");

        PlayerPrefs.SetInt("APPVERSION", 0);
        Connection_Server();
    }

    public void Button_HorroLand()
    {
        Debug.Log("Button_HorroLand===========================");

        PlayerPrefs.SetInt("APPVERSION", 1);
        Connection_Server();
    }

    public void Button_MagicKingdom()
    {
        Debug.Log("Button_MagicKingdom===========================");

        PlayerPrefs.SetInt("APPVERSION", 2);
        Connection_Server();
    }

    public void Button_RacingLand()
    {
        Debug.Log("Button_RacingLand===========================");

        PlayerPrefs.SetInt("APPVERSION", 3);
        Connection_Server();
    }

    public void Button_WesternLand()
    {
        Debug.Log("Button_WesternLand===========================");

        PlayerPrefs.SetInt("APPVERSION", 4);
        Connection_Server();
    }

    public void Button_Close()
    {
        Application.LoadLevel("ThemeparkOnline_Main");
    }

    /// <summary>
    /// Maps region index 0 to 4 to a regional Photon cloud host; any other index leaves the
    /// previously stored address in place.
    /// </summary>
    private void Set_Server()
    {
        select_master_server = PlayerPrefs.GetInt("MASTER_SERVER");

        if (select_master_server == 0)
        {
            PlayerPrefs.SetString("MASTER_SERVER_ADDRESS", "app-us.exitgamescloud.com");
        }

        if (select_master_server == 1)
        {
            PlayerPrefs.SetString("MASTER_SERVER_ADDRESS", "app-eu.exitgamescloud.com");
        }

        if (select_master_server == 2)
        {
            PlayerPrefs.SetString("MASTER_SERVER_ADDRESS", "app-asia.exitgamescloud.com");
        }

        if (select_master_server == 3)
        {
            PlayerPrefs.SetString("MASTER_SERVER_ADDRESS", "app-jp.exitgamescloud.com");
        }

        if (select_master_server == 4)
        {
            PlayerPrefs.SetString("MASTER_SERVER_ADDRESS", "app-au.exitgamescloud.com");
        }
    }

	
	/// <summary>
	/// Only disconnects on pause; this class reconnects only when Start runs again or a region or
	/// theme button is pressed.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		Debug.Log ("===============OnApplicationPause: " + pauseStatus);
		
        if (pauseStatus && PhotonNetwork.connectionState != ConnectionState.Disconnected)
        {
            PhotonNetwork.Disconnect();
        }
	}
}
