// Stand-in for Mesh Baker: MB3_TextureBaker, keeps the objects to combine; no texture is drawn.
using System.Collections.Generic;
using UnityEngine;

public class MB3_TextureBaker : MonoBehaviour
{
	public List<GameObject> objsToMesh = new List<GameObject>();
	public MB2_TextureBakeResults textureBakeResults;
	public Material resultMaterial;

	public List<GameObject> GetObjectsToCombine() { return objsToMesh; }

	public void CreateAtlases()
	{
		textureBakeResults.resultMaterial = resultMaterial;
		textureBakeResults.bakedObjects = objsToMesh.ToArray();
	}
}
