/*
 * Hides every mesh and skinned mesh renderer under this object while it is show_distance or
 * farther from the main camera, and shows them when it is nearer. Renderers are switched only when
 * that visibility result changes.
 */
using UnityEngine;

public class Player_Texture : MonoBehaviour
{
    private PhotonView _PhotonView;
    /// <summary>
    /// The comparison is strict, so at exactly 30 units the object stays hidden.
    /// </summary>
    public float show_distance = 30.0f;

    private Camera gameCamera;
    private SkinnedMeshRenderer[] _SkinnedMeshRenderers;
    private MeshRenderer[] _MeshRenderers;

    private bool mIsVisible;

    // Use this for initialization
    void Start()
    {
        _PhotonView = GetComponent<PhotonView>();
        gameCamera = Camera.main;
        // Starts hidden; the first Update shows it if it is already within range.
        SetVisible(false);
    }

    // Update is called once per frame
    void Update()
    {
        float distance = Vector3.Distance(gameCamera.transform.position, transform.position);
        
        bool distanceb = false;
        if (distance < show_distance)
        {
            distanceb = true;
        }
        
        // Acts only on a change, so the child renderers are not searched again every frame.
        if(mIsVisible != distanceb)
        {
            SetVisible(distanceb);
        }
    }

    private void SetVisible(bool val)
    {
        mIsVisible = val;

        // Renderers are collected again on each switch, so children added since the last switch
        // are included.
        _SkinnedMeshRenderers = GetComponentsInChildren<SkinnedMeshRenderer>();
        _MeshRenderers = GetComponentsInChildren<MeshRenderer>();

        foreach(SkinnedMeshRenderer renderer in _SkinnedMeshRenderers)
        {
            renderer.enabled = mIsVisible;
        }
        
        foreach(MeshRenderer renderer in _MeshRenderers)
        {
            renderer.enabled = mIsVisible;
        }
    }

}
