/*
 * Checks the boot expansion-file step, the country lookup from a location, the points value read
 * from the info server, and the Option scene's region, theme and player count. Serve answers one
 * HTTP request on the loopback address, and Host.Redirects sends the game's request for a host
 * name there. Until keeps stepping the engine with short sleeps so that background requests can
 * finish between frames. Boot and Options build the scene objects that the tested components
 * expect.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class OptionTests : EngineTest
{
	// Answers one request to this host from 127.0.0.1, as the web server would.
	static Task Serve(string host, string body, int status = 200)
	{
		// The OS picks a free port when the probe binds to port 0; the probe is stopped so
		// HttpListener can take that port.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		var http = new HttpListener();
		http.Prefixes.Add("http://127.0.0.1:" + port + "/");
		http.Start();
		Host.Redirects[host] = "http://127.0.0.1:" + port;
		// The task finishes after one response and then closes the listener, so a second request
		// to the same host gets no answer.
		return Task.Run(async () =>
		{
			HttpListenerContext c = await http.GetContextAsync();
			c.Response.StatusCode = status;
			byte[] b = Encoding.UTF8.GetBytes(body);
			c.Response.OutputStream.Write(b, 0, b.Length);
			c.Response.Close();
			http.Close();
		});
	}

	static void Until(Func<bool> done)
	{
		// Waits for at most 500 rounds of a step plus 5 ms. It returns without failing when done
		// never turns true, and the assertions that follow report the failure.
		for (int i = 0; i < 500 && !done(); i++) { Host.Step(); Thread.Sleep(5); }
	}

	static void Boot(bool direct = false)
	{
		var go = Make("Download_OBB");
		// A component added to an inactive object gets no Awake until the object is activated, so
		// test_direct_flag is set before Download_OBB starts.
		go.SetActive(false);
		go.AddComponent<Download_OBB>().test_direct_flag = direct;
		go.SetActive(true);
	}

	static void Obb()
	{
		string dir = GooglePlayDownloader.GetExpansionFilePath();
		Directory.CreateDirectory(dir);
		// Writes a main expansion file where GooglePlayDownloader looks for it.
		File.WriteAllText(Path.Combine(dir, "main.1.com.lanmeVan.ThemeparkOnline.obb"), "content");
	}

	[Fact]
	public void J06_in_the_editor_or_with_the_test_flag_the_next_scene_loads()
	{
		// On an editor platform the next scene loads after a single step. After Reset, the test
		// flag does the same.
		Host.Platform = RuntimePlatform.WindowsEditor;
		Boot();
		Host.Step();
		Assert.Equal("ThemeparkOnline_Main", Application.loadedLevelName);
		Host.Reset();
		Boot(true);
		Host.Step();
		Assert.Equal("ThemeparkOnline_Main", Application.loadedLevelName);
	}

	[Fact]
	public void J06_off_Android_a_label_says_so_and_nothing_loads()
	{
		// Off Android, only the notice label is drawn, and nothing loads even with an expansion
		// file present and 100 steps run.
		Host.Platform = RuntimePlatform.IPhonePlayer;
		Obb();
		Boot();
		Host.GuiPass();
		Host.Steps(100);
		Assert.Equal(new[] { "Use GooglePlayDownloader only on Android device!" }, Host.Labels);
		Assert.Equal("", Application.loadedLevelName);
	}

	[Fact]
	public void J06_on_Android_an_OBB_already_there_is_loaded_and_the_next_scene_follows()
	{
		Obb();
		Boot();
		Host.GuiPass();
		Until(() => Application.loadedLevelName != "");
		Assert.Equal("ThemeparkOnline_Main", Application.loadedLevelName);
		// With the file already there, Main loads and the downloader is never asked to fetch.
		Assert.Equal(0, GooglePlayDownloader.fetchRequests);
	}

	[Fact]
	public void J06_a_missing_OBB_is_fetched_once_and_waited_for()
	{
		Boot();
		Host.GuiPass();
		Host.Steps(100);
		Host.GuiPass();
		// A missing file draws the download warning and makes exactly one fetch request across 100
		// steps and two GUI passes. Once the file appears, Main loads.
		Assert.Contains("The game needs to download 200MB of game content. It's recommanded to use WIFI connexion.", Host.Labels);
		Assert.Equal(1, GooglePlayDownloader.fetchRequests);
		Assert.Equal("", Application.loadedLevelName);
		Obb();
		Until(() => Application.loadedLevelName != "");
		Assert.Equal("ThemeparkOnline_Main", Application.loadedLevelName);
	}

	/// <summary>
	/// A geocoding reply whose KR short name is marked with the country type, placed between a
	/// locality and a postal code, so the country has to be picked out by its type.
	/// </summary>
	const string Geo = "<GeocodeResponse><status>OK</status><result>" +
		"<address_component><short_name>Seoul</short_name><type>locality</type></address_component>" +
		"<address_component><short_name>KR</short_name><type>country</type><type>political</type></address_component>" +
		"<address_component><short_name>04524</short_name><type>postal_code</type></address_component></result></GeocodeResponse>";

	[Fact]
	public void J07_a_location_fix_and_the_geocoding_answer_give_the_country()
	{
		Serve("maps.googleapis.com", Geo);
		// Device_LocationInfo destroys its object when done, so Until waits for go to read as
		// destroyed.
		Host.SetLocation(37.5f, 127f);
		var go = Make("Device_LocationInfo");
		go.AddComponent<Device_LocationInfo>();
		Until(() => !go);
		Assert.Equal("KR", PlayerPrefs.GetString("COUNTRY"));
	}

	[Fact]
	public void J07_a_failed_fix_or_a_failed_load_leaves_the_country_unset()
	{
		Serve("maps.googleapis.com", Geo);
		// With no location fix the request is never made, and COUNTRY stays unset after the steps
		// and the sleep.
		Host.FailLocation();
		Make("Device_LocationInfo").AddComponent<Device_LocationInfo>();
		Host.Steps(30);
		Thread.Sleep(300);
		Host.Steps(5);
		Assert.False(PlayerPrefs.HasKey("COUNTRY"));
		Host.Reset();
		// A status of 500 answers the request, yet COUNTRY stays unset and no exception is logged.
		Task served = Serve("maps.googleapis.com", Geo, 500);
		Host.SetLocation(37.5f, 127f);
		Make("Device_LocationInfo").AddComponent<Device_LocationInfo>();
		Until(() => served.IsCompleted);
		Host.Steps(5);
		Assert.False(PlayerPrefs.HasKey("COUNTRY") || Logged("Exception"));
	}

	[Fact]
	public void J08_the_info_POINT_becomes_AUTO_POINT()
	{
		// The ROOM's POINT of 300 is logged as AUTO_POINT, and GetInt reads it back as 300 once
		// eleven keys are assigned.
		Serve("www.themepark-info.example", "<INFO><ROOM><POINT>300</POINT></ROOM></INFO>");
		Make("ServerInfo").AddComponent<ServerInfo>();
		Until(() => Logged("AUTO_POINT: "));
		EncryptedPlayerPrefs.keys = Enumerable.Range(1, 11).Select(i => "KEY_PLACEHOLDER_" + i).ToArray();
		Assert.Equal(300, EncryptedPlayerPrefs.GetInt("AUTO_POINT"));
	}

	[Fact]
	public void J08_a_failed_load_is_logged_and_saves_nothing()
	{
		// A 404 reply logs an error line and stores no AUTO_POINT.
		Serve("www.themepark-info.example", "", 404);
		Make("ServerInfo").AddComponent<ServerInfo>();
		Until(() => Logged("ERROR: "));
		Assert.True(Logged("ERROR: "));
		Assert.False(PlayerPrefs.HasKey("AUTO_POINT"));
	}

	// The option scene as ThemeparkOnline_Option holds it.
	static Option Options()
	{
		// Five server toggles and five theme toggles. appVersion is indexed like APPVERSION: 0
		// frozen, 1 horro, 2 magic, 3 racing and 4 western.
		var o = Make("Option").AddComponent<Option>();
		o.toggle_Server = Toggles();
		o.toggle_Theme = Toggles();
		o.label_Player_Count = Make("Count").AddComponent<UILabel>();
		o.label_Network_State = Make("State").AddComponent<UILabel>();
		o.appVersion = new[] { "frozen_v", "horro_v", "magic_v", "racing_v", "western_v" };
		return o;
	}

	static UIToggle[] Toggles() { return Enumerable.Range(0, 5).Select(i => Make("Toggle" + i).AddComponent<UIToggle>()).ToArray(); }

	[Fact]
	public void J09_Option_counts_players_online_and_switches_region_and_theme()
	{
		// Stored values select the toggles: MASTER_SERVER 2 checks server toggle 2 with the Asia
		// address, and APPVERSION 3 checks theme toggle 3. The rooms carry no address or version
		// here, so both count: 3 + 2 = 5.
		PlayerPrefs.SetInt("MASTER_SERVER", 2);
		PlayerPrefs.SetInt("APPVERSION", 3);
		PhotonNetwork.Host_AddRoom("a", 3, 20);
		PhotonNetwork.Host_AddRoom("b", 2, 20);
		Option o = Options();
		Host.Steps(3);
		Assert.True(o.toggle_Server[2].value && o.toggle_Theme[3].value);
		Assert.Equal("app-asia.exitgamescloud.com", PlayerPrefs.GetString("MASTER_SERVER_ADDRESS"));
		Assert.Equal("5", o.label_Player_Count.text);
		Assert.Equal("Connected", o.label_Network_State.text);
		// Button_EU stores 1 with the EU address and shows 0 at once. HorroLand stores 1 and logs
		// horro_v, and three steps later the count is back to 5.
		o.Button_EU();
		Assert.Equal(1, PlayerPrefs.GetInt("MASTER_SERVER"));
		Assert.Equal("app-eu.exitgamescloud.com", PlayerPrefs.GetString("MASTER_SERVER_ADDRESS"));
		Assert.Equal("0", o.label_Player_Count.text);
		Host.Log.Clear();
		o.Button_HorroLand();
		Assert.Equal(1, PlayerPrefs.GetInt("APPVERSION"));
		Assert.True(Logged("horro_v"));
		Host.Steps(3);
		Assert.Equal("5", o.label_Player_Count.text);
	}

	[Fact]
	public void J09_an_unreachable_server_shows_disconnected_pause_disconnects_and_Close_loads_the_title()
	{
		// An unreachable server shows Disconnected and a count of 0. Once the server is reachable,
		// Button_US reconnects and stores the US address.
		PhotonNetwork.Host_Unreachable = true;
		PhotonNetwork.Host_AddRoom("a", 3, 20);
		Option o = Options();
		Host.Steps(3);
		Assert.Equal("Disconnected", o.label_Network_State.text);
		Assert.Equal("0", o.label_Player_Count.text);
		PhotonNetwork.Host_Unreachable = false;
		o.Button_US();
		Host.Steps(3);
		Assert.Equal("app-us.exitgamescloud.com", PlayerPrefs.GetString("MASTER_SERVER_ADDRESS"));
		Assert.Equal("Connected", o.label_Network_State.text);
		Host.Pause(true);
		Assert.False(PhotonNetwork.connected);
		// Close loads Main even after the pause has disconnected.
		o.Button_Close();
		Host.Step();
		Assert.Equal("ThemeparkOnline_Main", Application.loadedLevelName);
	}

	[Fact]
	public void J09_Option_counts_only_the_players_of_the_chosen_region_and_theme()
	{
		// With MASTER_SERVER unset and APPVERSION 3, only the racing_v room on the US address
		// counts, giving 3. WesternLand switches to the room of 2, and EU matches no room, giving
		// 0.
		PlayerPrefs.SetInt("APPVERSION", 3);
		PhotonNetwork.Host_AddRoom("a", 3, 20, address: "app-us.exitgamescloud.com", version: "racing_v");
		PhotonNetwork.Host_AddRoom("b", 2, 20, address: "app-us.exitgamescloud.com", version: "western_v");
		Option o = Options();
		Host.Steps(3);
		Assert.Equal("3", o.label_Player_Count.text);
		o.Button_WesternLand();
		Host.Steps(3);
		Assert.Equal("2", o.label_Player_Count.text);
		o.Button_EU();
		Host.Steps(3);
		Assert.Equal("0", o.label_Player_Count.text);
	}
}
