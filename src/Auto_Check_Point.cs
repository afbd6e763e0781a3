/*
 * Awards a fixed point amount to the local player at a steady interval. Start reads the amount
 * from encrypted prefs, then removes this component on copies not owned locally, so only the
 * owner's Update ticks and reports the award through the HUD and the main camera.
 */
using UnityEngine;

public class Auto_Check_Point : MonoBehaviour {
    private HUDText_Point _HUDText_Point;
    public int point;
    public float check_time = 0f;
    public float point_time = 30f;
    // Use this for initialization
    void Start()
    {
        // The key table must be filled before GetInt below reads from it.
        EncryptedPlayerPrefs.keys = new string[11];
        EncryptedPlayerPrefs.keys[0] = "KEY_PLACEHOLDER_1";
        EncryptedPlayerPrefs.keys[1] = "KEY_PLACEHOLDER_2";
        EncryptedPlayerPrefs.keys[2] = "KEY_PLACEHOLDER_3";
        EncryptedPlayerPrefs.keys[3] = "KEY_PLACEHOLDER_4";
        EncryptedPlayerPrefs.keys[4] = "KEY_PLACEHOLDER_5";
        EncryptedPlayerPrefs.keys[5] = "KEY_PLACEHOLDER_6";
        EncryptedPlayerPrefs.keys[6] = "KEY_PLACEHOLDER_7";
        EncryptedPlayerPrefs.keys[7] = "KEY_PLACEHOLDER_8";
        EncryptedPlayerPrefs.keys[8] = "KEY_PLACEHOLDER_9";
        EncryptedPlayerPrefs.keys[9] = "KEY_PLACEHOLDER_10";
        EncryptedPlayerPrefs.keys[10] = "KEY_PLACEHOLDER_11";
        point = EncryptedPlayerPrefs.GetInt("AUTO_POINT");
        // A stored value of zero or less falls back to 150 points.
        if (point <= 0)
        {
            point = 150;
        }
        if (!GetComponent<PhotonView>().isMine)
        {
            DestroyObject(this);
            return;
        }
        _HUDText_Point = GetComponentInChildren<HUDText_Point>();

    }
    void Update()
    {
        check_time += Time.deltaTime;
        if (check_time >= point_time)
        {
            Set_GoldCoin(point);
            check_time = 0f;
        }


    }
    void Set_GoldCoin(int coin)
    {
        if (_HUDText_Point)
        {
            _HUDText_Point.Set_hudText_Point_ADD("+" + coin + " Point");
        }
        Camera.mainCamera.SendMessage("Set_PlayerPoint", coin, SendMessageOptions.DontRequireReceiver);
    }
}
