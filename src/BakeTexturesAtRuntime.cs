/*
 * A button bakes texture atlases on the target's texture baker, timing only that step, then
 * rebuilds the target's combined mesh from the same objects.
 */
using UnityEngine;

public class BakeTexturesAtRuntime : MonoBehaviour {
	public GameObject target;
	float elapsedTime;

	void OnGUI(){
		GUILayout.Label("Time to bake textures: " + elapsedTime);
		if(GUILayout.Button("Combine textures & build combined mesh")){
			MB3_MeshBaker mom = target.GetComponent<MB3_MeshBaker>();
			MB3_TextureBaker tc = target.GetComponent<MB3_TextureBaker>();
			tc.textureBakeResults = ScriptableObject.CreateInstance<MB2_TextureBakeResults>();
			tc.resultMaterial = new Material(Shader.Find("Diffuse"));
			float timeStart = Time.realtimeSinceStartup;
			tc.CreateAtlases();
			elapsedTime = (Time.realtimeSinceStartup - timeStart);
			mom.ClearMesh();
			// Set after CreateAtlases so the mesh baker receives the freshly filled bake results.
			mom.textureBakeResults = tc.textureBakeResults;
			mom.AddDeleteGameObjects(tc.GetObjectsToCombine().ToArray(), null, true);
			mom.Apply();
		}
	}
}
