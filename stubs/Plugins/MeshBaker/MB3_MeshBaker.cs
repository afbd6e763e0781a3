// Stand-in for Mesh Baker: MB3_MeshBaker, keeps the objects in its combined mesh; no mesh is drawn.
using System.Collections.Generic;
using UnityEngine;

public class MB3_MeshBaker : MonoBehaviour
{
	public MB2_TextureBakeResults textureBakeResults;
	public List<GameObject> objsInCombinedMesh = new List<GameObject>();
	public bool applied;

	public void ClearMesh()
	{
		objsInCombinedMesh.Clear();
		applied = false;
	}

	public bool AddDeleteGameObjects(GameObject[] gos, GameObject[] deleteGOs, bool disableRendererInSource)
	{
		if (deleteGOs != null) foreach (GameObject go in deleteGOs) objsInCombinedMesh.Remove(go);
		if (gos != null)
			foreach (GameObject go in gos)
			{
				if (!objsInCombinedMesh.Contains(go)) objsInCombinedMesh.Add(go);
				Renderer r = go.GetComponent<Renderer>();
				if (disableRendererInSource && r != null) r.enabled = false;
			}
		return true;
	}

	public void Apply() { applied = true; }
}
