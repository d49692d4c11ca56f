/*
 * Caches the mesh and skinned mesh renderers in Awake. On each enable it gives whichever renderer
 * exists a random texture, picked separately for each.
 */
using UnityEngine;

public class RandomTexture : MonoBehaviour {
	MeshRenderer mRenderer;
	SkinnedMeshRenderer sRenderer;
	
	public Texture[] textures;
	
	void Awake() {
		mRenderer = GetComponent<MeshRenderer>();
		sRenderer = GetComponent<SkinnedMeshRenderer>();
	}
	
	void OnEnable() {
		if (mRenderer) {
			mRenderer.material.mainTexture = textures[Random.Range(0, textures.Length)];
		}
		
		if (sRenderer) {
			sRenderer.material.mainTexture = textures[Random.Range(0, textures.Length)];
		}
	}
}
