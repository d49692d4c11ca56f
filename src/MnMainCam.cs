/*
 * Moves a camera rig along z to follow a RacingBody, and blends a camera object between preset
 * viewpoints. Start applies the weather effect MnRoad selects, then after 0.5 s creates a scratch
 * GameObject and switches to the camera named in the player's save. ChangeCam stops any running
 * blend, starts LerpCam and writes the camera name back to the save. SetEffect swaps skybox and
 * fog color and parents flare and weather prefabs under the pivot attached to the followed target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MnMainCam : Singleton<MnMainCam> {

	public Transform camObject;
	public Transform mainCam;
	public Transform targetChildPivot;
	public Transform[] points;
	
	/// <summary>
	/// ChangeCam indexes this by camera number, so camera numbers must stay below its length of 2.
	/// </summary>
	string[] camNames = new string[2]{"back", "inner"};
	RacingBody followTarget;
	/// <summary>
	/// Only z is ever written, so x and y keep their starting values and the rig tracks the target
	/// along z alone.
	/// </summary>
	Vector3 targetPos;
	int curCam;
	Coroutine lastCoroutine;
	
	void Start () {
		MnMainCam.ins.SetEffect(MnRoad.ins.SelectEffect());
		Invoke("StartDelay", 0.5F);
	}

	void StartDelay () {
		// temp has to exist before the first ChangeCam, because LerpCam writes its transform as
		// the blend's start pose.
		temp = new GameObject();
		temp.transform.parent = transform;
		ChangeCam(CamNo(MnPlayer.ins.playerSave.cam));
	}
	
	void Update () {
		FollowTarget();
	}

	void FollowTarget() {
		// Needs SetTarget to have been called first; followTarget has no value until then.
		targetPos.z = followTarget.transform.position.z;
		transform.position = targetPos;
	}
	
	public void SetTarget(RacingBody target) {
		followTarget = target;
		
		targetChildPivot.parent = target.transform;
		targetChildPivot.Reset();
	}
	
	public void ChangeCam (int nextCam) {
		if (lastCoroutine != null) {
			StopCoroutine(lastCoroutine);
		}
		lastCoroutine = StartCoroutine(LerpCam(nextCam));
		curCam = nextCam;
		MnPlayer.ins.playerSave.cam = camNames[curCam];
	}
	
	/// <summary>
	/// Only computes the index and leaves curCam unchanged. Example: with 2 points and curCam 1,
	/// next becomes 2, equals points.Length and wraps to 0.
	/// </summary>
	public int NextCam () {
		int next = curCam;
		next++;
		if (next == points.Length) {
			next = 0;
		}
		return next;
	}
	
	GameObject temp;
	IEnumerator LerpCam (int nextCam) {
		// The start pose is copied into temp so the blend runs from a fixed pose rather than from
		// the moving camera itself.
		temp.transform.position = camObject.position;
		temp.transform.rotation = camObject.rotation;
		
		camObject.parent = transform;
		
		float timer = 0;
		// timer grows by frame time, so a blend lasts about one second; clamping to 1 makes the
		// last step land exactly on the target point.
		while (timer < 1) {
			timer+=Time.deltaTime;
			if (timer > 1) {timer = 1;}
			Helper.LerpBetween(camObject, temp.transform, points[nextCam], timer);
			yield return new WaitForEndOfFrame();
		}
		// Once blended, the camera is parented to the chosen point so it moves with that point
		// from then on.
		camObject.transform.parent = points[nextCam];
		camObject.Reset();
		yield return null;
	}
	
	static Dictionary<string, int> dy;
	/// <summary>
	/// Names other than "back" and "inner", including null, fall to camera 0.
	/// </summary>
	int CamNo(string camName) {
		int camNo = 0;
		switch (camName) {
		case "back":
			camNo = 0; break;
		case "inner":
			camNo = 1; break;
		default:
			camNo = 0; break;
		}
		return camNo;
	}

	public void SetEffect (byte efNo) {
		// An efNo past the end of the array, or a null entry, leaves render settings unchanged.
		if (MnRoad.ins.assetWheathers.Length <= efNo) {return;}
		AssetWheather assetWheather = MnRoad.ins.assetWheathers[efNo];
		if (assetWheather == null) {return;}

		if (assetWheather.skybox != null) {
			RenderSettings.skybox = assetWheather.skybox;
		}
		RenderSettings.fogColor = assetWheather.fogColor;
		if (assetWheather.sunFlare != null){
			// The flare is spawned at the rig position and then moved onto the pivot's origin.
			GameObject sunF = (GameObject)Instantiate(assetWheather.sunFlare, transform.position, assetWheather.sunFlare.transform.rotation);
			sunF.transform.parent = MnMainCam.ins.targetChildPivot;
            sunF.transform.localPosition = Vector3.zero;
		}
		if (assetWheather.wheatherEffect != null){
			GameObject weatherE = Instantiate(assetWheather.wheatherEffect);
			weatherE.transform.parent = MnMainCam.ins.targetChildPivot;
			weatherE.transform.Reset();
		}
	}
}
