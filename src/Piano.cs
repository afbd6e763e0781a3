/*
 * Plays a note when a Player-tagged object's root enters the trigger, wrapping key_number over
 * eight clips.
 */
using UnityEngine;

public class Piano : MonoBehaviour
{
    public int key_number;
    public AudioClip[] clip;
    
    void OnTriggerEnter(Collider other)
    {
        if (other.transform.root.gameObject.tag == "Player")
        {
            audio.PlayOneShot(clip[key_number % 8]);
        }
    }
}
