/*
 * Records the chosen body id and builds that body through BuilderBody. BuildData only stores the
 * id, so BuildAll has to run afterwards to create it. BuildAvatar then sets up the floating marker
 * during a race.
 */
using UnityEngine;
using System.Collections;

public class BuilderAll : MonoBehaviour 
{
	public byte motor;
	public BuilderBody builderBody;
	public FloatingWorld floatingWorld;

	public void BuildData(BuilderData builderData)
	{
		motor = builderData.body;
	}
	
	public void BuildMotor(byte id)
	{
		AssetMainM motorAsset = Singleton<MnAssets>.ins.dbBodies.GetByID(id);
		// An unknown id leaves both motor and the current body unchanged.
		if(!motorAsset)
			return;
		
		motor = id;
		builderBody.BuildBody(motorAsset);
	}
	
	public void BuildAll()
	{
		BuildMotor(motor);
	}

	public IEnumerator BuildAvatar(int index)
	{
		yield return new WaitForSeconds(0.1f);
		
		// Outside a race the marker is left alone. The local player's marker is hidden, and every
		// other player shows the opponent avatar sprite.
		if(Singleton<MnRace>.ins)
		{
			if(index == SingletonP<MnClient>.ins.myIndex)
			{
				floatingWorld.gameObject.SetActive(false);
			}
			else
			{
				floatingWorld.gameObject.SetActive(true);
				floatingWorld.floatingUI.sprite.sprite2D = Singleton<MnRoom>.ins.opponentAvatarS;
			}
		}
		yield return null;
	}
}
