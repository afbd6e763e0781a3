// Stand-in for Mesh Baker: MB2_TextureBakeResults, what a texture bake made.
using UnityEngine;

public class MB2_TextureBakeResults : ScriptableObject
{
	public Material resultMaterial;
	public GameObject[] bakedObjects = new GameObject[0];
}
