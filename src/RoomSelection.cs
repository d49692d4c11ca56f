using UnityEngine;
using System.Collections;

/// <summary>
/// The room screen of the main menu: the opponent found, then the map's loading.
/// </summary>
public class RoomSelection : MonoBehaviour 
{
	public static RoomSelection ins;
	public UILabel opponentName;
	public UI2DSprite opponentAvatar;
	public UI2DSprite opponentMember;
	public float loadDelay = 1;

	void Awake()
	{
		ins = this;
	}

	public void SetOpponentInfo(string opName, Sprite opSprite, int premium)
	{
		opponentName.text = opName;
		opponentAvatar.sprite2D = opSprite;
		opponentMember.sprite2D = Singleton<MnAssets>.ins.memberIcons[premium];
	}

	public IEnumerator StartLoad(byte levelNo)
	{
		yield return new WaitForSeconds(loadDelay);
		Singleton<MnLoader>.ins.LoadLevel(levelNo, true);
	}
}
