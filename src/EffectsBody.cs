/*
 * Animates rider details every frame from the parent RacingBody's inputs. The inner camera drifts
 * sideways, the gidonPivot turns by up to maxTurn degrees, and one hand point rotates with gas.
 * Start also links this component on the RacingBody.
 */
using UnityEngine;

public class EffectsBody : MonoBehaviour 
{
	public Transform innerCam;
	public Transform gidonPivot;
	public Transform lookPoint;
	public Transform[] handPoints;
	public DefaultTransform[] handPointsDefaults;
	public Transform[] footPoints;
	public float maxTurn = 10;
	private RacingBody racingCar;
	public BuilderExhaust[] builderExhaust;
	Vector3 innerCamPos;
	Vector3 gidonRotation;
	Vector3 handRotation;
	

	void Start () 
	{
		racingCar = GetComponentInParent<RacingBody>();
		if(!racingCar)
		{
			enabled = false;
		}
		else
		{
			racingCar.effectsBody = this;
		}

		innerCamPos = innerCam.transform.localPosition;
	}

	void Update () 
	{
		// With dir at 1, the camera eases toward an x of 0.15 and the pivot toward 10 degrees at
		// the default maxTurn.
		innerCamPos.x = Mathf.Lerp(innerCamPos.x, racingCar.dir * 0.15f, Time.deltaTime * 2);
		innerCam.transform.localPosition = innerCamPos;
		
		gidonRotation.y = Mathf.Lerp(gidonRotation.y, racingCar.dir * maxTurn, Time.deltaTime * 2);
		gidonPivot.localEulerAngles = gidonRotation;
		
		// Full gas pulls the hand toward -30 degrees on x, and braking pulls it toward +30. This
		// lerp runs twice as fast as the other two.
		handRotation.x = Mathf.Lerp(handRotation.x, racingCar.gas * -30, Time.deltaTime * 4);
		handPointsDefaults[1].Rotation(handRotation);
	}
}
