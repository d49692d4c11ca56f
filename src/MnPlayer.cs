/*
 * Holds the player's persistent data and applies it at startup. Awake gives a random default name,
 * then Load replaces fields from stored bytes, applies the quality level and picks a language on
 * first launch. PlayerSave and Profile serialize themselves through ISerializable into byte arrays
 * stored under fixed keys with StSerializer and StPlayerPrefs; each Load copies fields into the
 * existing instance and returns it. Save writes player, profile and MnAssets data together, and
 * also runs on quit. AddMoney and AddScore save right after each change.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;
using SA.Common.Models;

public class MnPlayer : Singleton<MnPlayer> {

	public PlayerSave playerSave;
	public Profile profile;

	void Awake() {
		base.Awake();
		// Set before Load, so this "GS" name plus a number from 0 to 999999 survives only when no
		// save exists.
		playerSave.pName = "GS" + UnityEngine.Random.Range(0, 1000000).ToString();
		Load();
		Singleton<MnApplication>.ins.SetQualityLevel(playerSave.quality);
		SetInitialLanguage();
	}

	void OnApplicationQuit() {
		Save();
	}

	public void Save() {
		playerSave.Save();
		profile.Save();
		MnAssets.ins.assetSave.Save();
	}

	public void Load() {
		// When the flag is 1, both secure and plain prefs are wiped before reading, so every load
		// below starts from defaults; the flag is wiped too, so the reset runs once.
		if (PlayerPrefs.GetInt("ResetGame", 0) == 1) {
			StPlayerPrefs.DeleteAll();
			PlayerPrefs.DeleteAll();
		}
		playerSave = playerSave.Load();
		profile = profile.Load();
		MnAssets.ins.assetSave = MnAssets.ins.assetSave.Load();
	}

	public bool AddMoney(int value, bool isPopUp = false) {
		MnDebug.ins.Log("AddMoney: " + value);
		// A negative value spends money and is refused if the balance would drop below zero.
		// Example: money 300, value -500 gives -200, so a popup shows and false is returned; value
		// -300 gives 0 and is allowed.
		if (playerSave.money + value >= 0) {
			playerSave.money += value;
			playerSave.Save();
			MnSound.ins.coinShot.Play();
			return true;
		}
		MnPopup.ins.Show("notEnoughCash", null);
		return false;
	}

	public void AddScore(int value) {
		playerSave.tScore += value;
		playerSave.Save();
		// Submits the running total, not the increment.
		SA_Singleton<UM_GameServiceManager>.instance.SubmitScore("leaderboardWorldScore", playerSave.tScore);
	}

	public void SetInitialLanguage() {
		MnDebug.ins.Log(Application.systemLanguage.ToString().ToUpper());
		// Runs only while LangSet is 0; later launches keep whatever Localization.language holds.
		if (PlayerPrefs.GetInt("LangSet", 0) == 0) {
			PlayerPrefs.SetInt("LangSet", 1);
			// The enum name is uppercased, e.g. English becomes "ENGLISH", so knownLanguages
			// entries must be uppercase to match.
			string systemLanguage = Application.systemLanguage.ToString().ToUpper();
			string[] languages = Localization.knownLanguages;
			bool found = false;
			for (int i = 0; i < languages.Length; i++) {
				if (languages[i] == systemLanguage) {
					Localization.language = languages[i];
					found = true;
					break;
				}
			}
			if (!found) {
				// Falls back to the first known language.
				Localization.language = languages[0];
				Debug.LogWarning("Language not found: " + systemLanguage);
			}
		}
	}
}

/// <summary>
/// Field initializers run in both constructors, so they are the starting values before
/// deserialization fills fields.
/// </summary>
[Serializable]
public class PlayerSave : ISerializable {

	public string pName;
	public int money = 5000;
	public bool music = true;
	public bool effects = true;

	public int tScore;
	public int nos;
	public long pTime;
	public int premium;
	public long offerT;
	public long dailyT;
	public int fRace;

	public bool uCars;

	public string cam = "inner";
	public string control = "gyro";
	public string layout = "left";
	public string quality = "medium";

	public PlayerSave() {
	}

	/// <summary>
	/// Deserialization constructor; every key string here must match the one written in
	/// GetObjectData.
	/// </summary>
	public PlayerSave(SerializationInfo info, StreamingContext context) {
		GetValue.MyGetString(info, ref pName, "pName");
		GetValue.MyGetInt(info, ref money, "money");
		GetValue.MyGetInt(info, ref tScore, "tScore");
		GetValue.MyGetInt(info, ref nos, "nos");
		GetValue.MyGetLong(info, ref pTime, "pTime");
		GetValue.MyGetInt(info, ref premium, "premium");
		GetValue.MyGetLong(info, ref offerT, "offerT");
		GetValue.MyGetLong(info, ref dailyT, "dailyT");
		GetValue.MyGetInt(info, ref fRace, "fRace");
		GetValue.MyGetBool(info, ref uCars, "uCars");
		GetValue.MyGetBool(info, ref music, "music");
		GetValue.MyGetBool(info, ref effects, "effects");
		GetValue.MyGetString(info, ref cam, "cam");
		GetValue.MyGetString(info, ref control, "control");
		GetValue.MyGetString(info, ref layout, "layout");
		GetValue.MyGetString(info, ref quality, "quality");
	}

	public void Save() {
		byte[] bytes = StSerializer.SerializeObj(this);
		StPlayerPrefs.Set("PlayerSave", bytes);
	}

	public PlayerSave Load() {
		byte[] bytes = StPlayerPrefs.Get("PlayerSave");
		PlayerSave savedData = (PlayerSave) StSerializer.DeserializeObj(bytes);

		// With no stored bytes, the fields keep their current values.
		if  (bytes != null) {
			pName = savedData.pName;
			money = savedData.money;
			tScore = savedData.tScore;
			nos = savedData.nos;
			pTime = savedData.pTime;
			premium = savedData.premium;
			offerT = savedData.offerT;
			dailyT = savedData.dailyT;
			fRace = savedData.fRace;
			uCars = savedData.uCars;

			music = savedData.music;
			effects = savedData.effects;
			cam = savedData.cam;
			control = savedData.control;
			layout = savedData.layout;
			quality = savedData.quality;
		}
		// cam is set to "inner" after every load, whatever value was stored.
		cam = "inner";
		return this;
	}

	/// <summary>
	/// Writes the same 16 keys the constructor reads; a new field has to be added here, in the
	/// constructor and in Load's copy list.
	/// </summary>
	public void GetObjectData(SerializationInfo info, StreamingContext context) {
		info.AddValue("pName", pName);
		info.AddValue("money", money);
		info.AddValue("tScore", tScore);
		info.AddValue("nos", nos);
		info.AddValue("pTime", pTime);
		info.AddValue("premium", premium);
		info.AddValue("offerT", offerT);
		info.AddValue("dailyT", dailyT);
		info.AddValue("fRace", fRace);
		info.AddValue("uCars", uCars);

		info.AddValue("music", music);
		info.AddValue("effects", effects);
		info.AddValue("cam", cam);
		info.AddValue("control", control);
		info.AddValue("layout", layout);
		info.AddValue("quality", quality);
	}
}

/// <summary>
/// Stores a login flag and a profile picture; the texture is kept as JPG bytes, rebuilt on load,
/// and a sprite is made from it.
/// </summary>
[Serializable]
public class Profile : ISerializable {

	public bool fbLog;
	public Sprite pPicS;
	public Texture2D pPic;
	byte[] pPicB;

	public Profile() {
	}

	public Profile(SerializationInfo info, StreamingContext context) {
		GetValue.MyGetBool(info, ref fbLog, "fbLog");
		GetValue.MyGetObject<byte[]>(info, ref pPicB, "pPicB");
	}

	public void SetProfilePicture(Texture2D pic) {
		if (pic != null) {
			pPic = pic;
		}
	}

	public void Save() {
		byte[] bytes = StSerializer.SerializeObj(this);
		StPlayerPrefs.Set("Profile", bytes);
		// The sprite is rebuilt from pPic only here and in Load, so a picture passed to
		// SetProfilePicture reaches pPicS after the next Save.
		pPicS = Sprite.Create(pPic, new Rect(0, 0, pPic.width, pPic.height), new Vector2(0.5f, 0.5f));
	}

	public Profile Load() {
		byte[] bytes = StPlayerPrefs.Get("Profile");
		Profile savedData = (Profile) StSerializer.DeserializeObj(bytes);

		if (bytes != null) {
			fbLog = savedData.fbLog;
			pPicB = savedData.pPicB;
			// A 2x2 placeholder; LoadImage resizes the texture to the decoded image's size.
			pPic = new Texture2D(2, 2, TextureFormat.RGB24, false);
			pPic.LoadImage(pPicB);
			pPic.Apply();
		}
		// Runs even with no saved bytes, so pPic must already hold a texture.
		pPicS = Sprite.Create(pPic, new Rect(0, 0, pPic.width, pPic.height), new Vector2(0.5f, 0.5f));
		return this;
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context) {
		info.AddValue("fbLog", fbLog);
		// pPic must be set here, because its pixels are encoded as JPG for storage.
		byte[] picBytes = pPic.EncodeToJPG();
		info.AddValue("pPicB", picBytes);
	}
}
