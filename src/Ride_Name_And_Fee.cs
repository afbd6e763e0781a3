/*
 * Shows a text for show_time seconds and then clears it; each new text restarts the timer, e.g. a
 * second ride entry after 3 seconds gets a full 5 more.
 */
using UnityEngine;

public class Ride_Name_And_Fee : MonoBehaviour
{
    public float show_time = 5;
    private UILabel label;
    private float check_time;
    private bool show_flag;

    private void Start()
    {
        label = GetComponent<UILabel>();
    }

    private void Update()
    {
        if (!show_flag)
        {
            return;
        }

        check_time += Time.deltaTime;

        if (check_time >= show_time)
        {
            check_time = 0;
            show_flag = false;

            label.text = null;
        }
    }

    public void  Set_Ride_Name_And_Fee(string value)
    {
        label.text = value;

        show_flag = true;
        check_time = 0;
    }

}
