/*
 * Swaps the child body for a new copy of an asset. The source is deactivated during copying, so
 * the clone's Awake runs only after it is parented and reset.
 */
using UnityEngine;

public class BuilderBody : MonoBehaviour 
{
	GameObject curBody;

	public void BuildBody(AssetMainM asset)
	{
		asset.gameObject.SetActive( false );
		Destroy(curBody);
		curBody = Instantiate(asset.gameObject);
		curBody.transform.parent = transform;
		curBody.transform.Reset();
		curBody.SetActive( true );
		asset.gameObject.SetActive( true );
	}
}
