/*
 * When the local player on the Cat layer enters, its networked object is replaced by a new network
 * instance of loadGameObject_name just beside the trigger. The main camera is then told to enable
 * the plane flag and the transforming button.
 */
using UnityEngine;

public class SpaceShip_Ready : MonoBehaviour
{
    private PhotonView _PhotonView;
    public string loadGameObject_name;

    // Use this for initialization
    private void Start()
    {

        _PhotonView = GetComponent<PhotonView>();
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("SpaceShip_Ready OnTriggerEnter: " + other);

        if (other.tag == "Player")
        {
            if (other.gameObject.layer == LayerMask.NameToLayer("Cat"))
            {
                PhotonView View = other.gameObject.GetComponent<PhotonView>();
                if (View.isMine)
                {
                    PhotonNetwork.Destroy(View.gameObject);
                    // Vector3.forward is the world axis, so the 0.3 offset ignores which way the
                    // trigger faces.
                    PhotonNetwork.Instantiate(loadGameObject_name, transform.position + Vector3.forward * 0.3f, transform.rotation, 0);

                    Camera.mainCamera.SendMessage("Set_player_Plane_flag", true, SendMessageOptions.DontRequireReceiver);
                    Camera.mainCamera.SendMessage("Set_Button_Transforming", true, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}
