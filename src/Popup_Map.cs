/*
 * Map popup that moves between theme park scenes. Choosing the scene already loaded only closes
 * the popup. Choosing any other scene destroys all Admob banners and asks the main camera to
 * Move_Scene, and the home button is hidden in the main scene.
 */
using UnityEngine;

public class Popup_Map : MonoBehaviour
{
    private string loded_themepark;
    public GameObject gameObject_home;


    // Use this for initialization
    private void Start()
    {

        // Recorded once at Start; Move_Themepark compares each requested scene against it.
        loded_themepark = Application.loadedLevelName;

        if (loded_themepark.Contains("ThemeparkOnline_Main"))
        {
            gameObject_home.SetActive(false);
        }
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public void Button_WesternLand()
    {
        Move_Themepark("ThemeparkOnline_WesternLand");
    }

    public void Button_RacingLand()
    {
        Move_Themepark("ThemeparkOnline_RacingLand");
    }

    public void Button_HorroLand()
    {
        Move_Themepark("ThemeparkOnline_HorroLand");
    }

    public void Button_MagicKingdomLand()
    {
        Move_Themepark("ThemeparkOnline_MagicKingdom");
    }

    public void Button_FrozenLand()
    {
        Move_Themepark("ThemeparkOnline_FrozenLand");
    }

    public void Button_Main()
    {
        Move_Themepark("ThemeparkOnline_Main");
    }

    /// <summary>
    /// Tells the main camera the map was closed, then removes the popup.
    /// </summary>
    public void Button_Close()
    {
        Camera.main.SendMessage("Button_Map_Exit", SendMessageOptions.DontRequireReceiver);

        Destroy(gameObject);
    }

    /// <summary>
    /// Has no same-scene check: it always removes the banners and requests the default scene.
    /// </summary>
    public void  Button_Home()
    {
        Destroy_Banner();

        Camera.main.SendMessage("Move_Scene", "ThemeparkOnline_Default", SendMessageOptions.DontRequireReceiver);
    }

    private void Move_Themepark(string themepark)
    {

        // E.g. pressing WesternLand inside ThemeparkOnline_WesternLand only closes the map, with
        // no reload and no banner removal.
        if (loded_themepark == themepark)
        {
            Camera.main.SendMessage("Button_Map_Exit", SendMessageOptions.DontRequireReceiver);
            
            Destroy(this.gameObject);
        }
        else
        {
            Destroy_Banner();

            Debug.Log("Move_Themepark: " + themepark);
            
            Camera.main.SendMessage("Move_Scene", themepark, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void Destroy_Banner()
    {
        // Collects every active Admob component so each banner is removed before the scene change.
        Admob[] _Admobs = FindObjectsOfType(typeof(Admob)) as Admob[];

        Debug.Log("_Admobs: " + _Admobs.Length);
        foreach (Admob _Admob in _Admobs)
        {
            _Admob.Destroy_BannerView();
        }
    }
}
