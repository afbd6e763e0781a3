/*
 * Keeps an animal in sync over Photon. The owning client runs its AI and streams position,
 * rotation and the current animation clip name. Other clients turn the AI off, snap to the first
 * state they receive, and then ease toward each later state.
 */
using UnityEngine;

public class Rabbit_Remote : MonoBehaviour
{
    private PhotonView _PhotonView;
    /// <summary>
    /// Set after the first received state; remote copies do not move until then.
    /// </summary>
    private bool first_flag;
    
    // 호스트에서만 움직이도록 하기
    private bool isMaster = false;
    
    private Vector3 correctPlayerPos = Vector3.zero; //We lerp towards this
    private Quaternion correctPlayerRot = Quaternion.identity; //We lerp towards this
    
    // Use this for initialization
    void Start()
    {
        _PhotonView = GetComponent<PhotonView>();
        
        if (!_PhotonView.isMine)
        {
            // Non-owners switch the AI off so only the owner drives movement.
            SendMessage("Set_Weak_Animal_AI", false, SendMessageOptions.DontRequireReceiver);
            return;
        }

        // 호스트인 경우 표시
        isMaster = true;
    }
    
    void  OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            // ReceiveNext below must read the values in this same order: position, rotation, clip
            // name.
            stream.SendNext(transform.position);
            stream.SendNext(transform.rotation);
            stream.SendNext(animation.clip.name);
        }
        else
        {
            correctPlayerPos = (Vector3)stream.ReceiveNext();
            correctPlayerRot = (Quaternion)stream.ReceiveNext();
            
            string animation_name = (string)stream.ReceiveNext();
            animation.CrossFade(animation_name);

            // The first state is applied directly so a remote copy does not slide over from its
            // spawn point.
            if (!first_flag)
            {
                first_flag = true;
                transform.position = correctPlayerPos;
                transform.rotation = correctPlayerRot;
            }
        }
    }

    // Update is called once per frame
    void  Update()
    {
        if (!_PhotonView.isMine)
        {
            if (first_flag)
            {
                // The factor is deltaTime times 5, e.g. at 60 frames per second about 0.083,
                // closing roughly 8% of the remaining gap each frame.
                transform.position = Vector3.Lerp(transform.position, correctPlayerPos, Time.deltaTime * 5);
                transform.rotation = Quaternion.Lerp(transform.rotation, correctPlayerRot, Time.deltaTime * 5);
            }
            return;
        }

        // 호스트가 변경되었는지 확인
        if (!isMaster)
        {
            // 호스트인 경우 표시
            isMaster = true;
            // This point is reached when the view became ours after Start, e.g. on an ownership
            // change, so the AI is switched on once here.
            SendMessage("Set_Weak_Animal_AI", true, SendMessageOptions.DontRequireReceiver);
        }
    }
}
