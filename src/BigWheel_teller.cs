/*
 * Shows the Ferris wheel's name and fee on the shared label when the locally owned player enters
 * this trigger.
 */
using UnityEngine;

public class BigWheel_teller : MonoBehaviour {
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            PhotonView _PhotonView = other.GetComponent<PhotonView>();
            if (_PhotonView.isMine)
            {
                Ride_Name_And_Fee _Ride_Name_And_Fee = GameObject.FindWithTag("Label Ride Name And Fee").GetComponent<Ride_Name_And_Fee>();

                if (_Ride_Name_And_Fee)
                {
                    // The fee comes from Ride_Fee under the key BigWheel, so a fee of 20 gives
                    // "Ferris Wheel 20Point".
                    int _fee = Ride_Fee.Get_Ride_Fee("BigWheel");
                    _Ride_Name_And_Fee.Set_Ride_Name_And_Fee("Ferris Wheel " + _fee + "Point");
                }
            }
        }
    }
}
