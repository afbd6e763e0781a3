using UnityEngine;

public class Ship_Ready : MonoBehaviour
{
    public string ship_name = "Ship_Brigantine";

    // Use this for initialization
    private void Start()
    {
        // 배 모양의 객첸와 Ship_Ready 충돌 없애기
        Physics.IgnoreLayerCollision(gameObject.layer, LayerMask.NameToLayer("Ship"), true);
    }

    // Update is called once per frame
    private void Update()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            PhotonView View = other.gameObject.GetComponent<PhotonView>();
            if (View.isMine)
            {
                PhotonNetwork.Destroy(View.gameObject);
                PhotonNetwork.Instantiate(ship_name, transform.position, transform.rotation, 0);
            }
        }
    }

}
