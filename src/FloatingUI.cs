using UnityEngine;

/// <summary>
/// The floating avatar shown over a rider's bike.
/// </summary>
public class FloatingUI : MonoBehaviour 
{
	public UI2DSprite sprite;
}
