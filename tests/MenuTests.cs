/*
 * Checks the main menu's state after a start, save persistence and reset, premium membership and
 * its timers, in-app purchases and restore, sign-in, Facebook, ads, popups and the debug overlay.
 * Most tests call GameTest.Start, optionally seeding the save file first. They then drive menu
 * methods or tap buttons, and assert on PlayerSave fields, menu labels or the popup text. Store
 * results arrive a frame later, so Engine.Frame sits between a tap and its assert. Some tests call
 * Start again to read back or rewrite the save in the same folder.
 */
using System;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void StartShowsTheMenuOnceTheManagersWake()
	{
		Start();
		// A fresh save starts with 5000 in cash.
		Assert.Equal("$5000", Menu.moneyLabel.text);
		Assert.Equal(Environment.UserName, Menu.playerName.text);
		Assert.Same(MnAssets.ins.memberIcons[0], Menu.memberSprite.sprite2D);
		Assert.NotNull(Menu.avatarIcon.sprite2D);
		Assert.True(Menu.gameAdPopup.activeSelf);
		// Index 2 of the quality names, the default for a new save.
		Assert.Equal("Medium", QualitySettings.names[QualitySettings.GetQualityLevel()]);
		Assert.Equal("ENGLISH", Localization.language);

		MnPlayer player = MnPlayer.ins;
		// Reloading the menu scene must reuse the same player manager and leave a single client.
		// The ad popup is shown only on the first start.
		Application.LoadLevel(Scenes.MainMenuLevel);
		Engine.Run(1);
		Assert.Same(player, MnPlayer.ins);
		Assert.Single(Object.FindObjectsOfType<MnClient>());
		Assert.False(Menu.gameAdPopup.activeSelf);
	}
}

public class SaveTests : GameTest
{
	[Fact]
	public void ProgressIsReadBackOnTheNextStartAndResetGameWipesIt()
	{
		Start();
		MnPlayer.ins.AddMoney(100);
		MnPlayer.ins.AddScore(7);
		// Starting again in the same folder reads the save back: 5000 + 100 gives $5100, and the
		// score is 7.
		Scenes.Start(folder);
		Engine.Run(2);
		Assert.Equal("$5100", Menu.moneyLabel.text);
		Assert.Equal("7", Menu.scoreLabel.text);

		// The ResetGame flag makes the next start wipe progress. The defaults are already visible
		// right after Scenes.Start, with no frames run.
		PlayerPrefs.SetInt("ResetGame", 1);
		Scenes.Start(folder);
		Assert.Equal(5000, Save.money);
		Assert.Equal(0, Save.tScore);
	}

	[Fact]
	public void AnOlderSaveKeepsTheDefaultsOfWhatItLacks()
	{
		// Only money is present in the serialized data. Every other field must keep its
		// constructor default instead of failing on the missing entry.
		System.Runtime.Serialization.SerializationInfo info = new System.Runtime.Serialization.SerializationInfo(typeof(PlayerSave), new System.Runtime.Serialization.FormatterConverter());
		info.AddValue("money", 42);
		PlayerSave save = new PlayerSave(info, new System.Runtime.Serialization.StreamingContext());
		Assert.Equal(42, save.money);
		Assert.Equal("gyro", save.control);
		Assert.Equal("medium", save.quality);
		Assert.True(save.music);
	}
}

public class PremiumTests : GameTest
{
	[Fact]
	public void MembershipIsBoughtWithCashUnlessTheCashIsShort()
	{
		Start();
		Menu.premPanel.SetActive(true);
		PrmInfo[] offers = Menu.premPanel.GetComponentsInChildren<PrmInfo>();
		// The first offer costs 1500 (5000 to 3500). It gives premium level 1, 20 free races and
		// an end time about 30 days ahead.
		offers[0].TryBuy();
		Assert.Equal(1, Save.premium);
		Assert.Equal("$3500", Menu.moneyLabel.text);
		Assert.Same(MnAssets.ins.memberIcons[1], Menu.memberSprite.sprite2D);
		Assert.Equal(20, Save.fRace);
		// pTime was set to now plus 30 days a moment earlier, so slightly under 30 days remain.
		Assert.InRange((DateTime.FromBinary(Save.pTime) - DateTime.Now).TotalDays, 29.9, 30);
		Assert.True(offers[0].currentText.activeSelf);

		Menu.premPanel.SetActive(true);
		Save.money = 100;
		// With only 100 cash, the purchase must change nothing and show the shortage popup.
		offers[1].TryBuy();
		Assert.Equal(1, Save.premium);
		Assert.Equal(100, Save.money);
		Assert.Equal("Not enough cash!", Popup);
	}

	[Fact]
	public void AnExpiredMembershipEndsAndTheDailyFreeRacesComeEvery22Hours()
	{
		// A membership that ended a day ago is cleared on start and announced in a popup.
		Start(s => { s.premium = 2; s.pTime = DateTime.Now.AddDays(-1).ToBinary(); });
		Assert.Equal(0, Save.premium);
		Assert.Equal("Your premium membership has ended.", Popup);

		// A valid membership with a daily time already past refills free races to 20 and moves the
		// next refill 22 hours ahead.
		Start(s => { s.premium = 1; s.pTime = DateTime.Now.AddDays(3).ToBinary(); s.dailyT = DateTime.Now.AddHours(-1).ToBinary(); s.fRace = 2; });
		Assert.Equal(1, Save.premium);
		Assert.Equal(20, Save.fRace);
		Assert.InRange((DateTime.FromBinary(Save.dailyT) - DateTime.Now).TotalHours, 21.9, 22);

		Save.fRace = 3;
		// The next refill is still about 22 hours away, so CheckDaily leaves the count at 3.
		Menu.CheckDaily();
		Assert.Equal(3, Save.fRace);
	}

	[Fact]
	public void TheSpecialOfferCountsDownItsFirstFiveHours()
	{
		Start();
		// The first start sets offerT 40 hours ahead. The timer shows the time left beyond the
		// last 35 hours, so it reads just under 5:00:00.
		Assert.InRange((DateTime.FromBinary(Save.offerT) - DateTime.Now).TotalHours, 39.9, 40);
		Assert.True(Menu.spOffer.activeSelf);
		Assert.StartsWith("4:59:", Menu.spOfferTimer.text);

		// With 39 hours left, 39 - 35 = 4 hours, so just under 4:00:00. With 30 hours left the
		// offer is past its window and hidden, and owning all cars also hides it.
		Start(s => s.offerT = DateTime.Now.AddHours(39).ToBinary());
		Assert.True(Menu.spOffer.activeSelf);
		Assert.StartsWith("3:59:", Menu.spOfferTimer.text);

		Start(s => s.offerT = DateTime.Now.AddHours(30).ToBinary());
		Assert.False(Menu.spOffer.activeSelf);

		Start(s => { s.uCars = true; s.offerT = DateTime.Now.AddHours(39).ToBinary(); });
		Assert.False(Menu.spOffer.activeSelf);
	}
}

public class PurchaseTests : GameTest
{
	[Fact]
	public void UnpaidPurchasesCancelAndPaidOnesRewardWithTheCountingPopup()
	{
		Start();
		Menu.shopWindow.SetActive(true);
		PurchaseButton[] buttons = Menu.shopWindow.GetComponentsInChildren<PurchaseButton>();
		Tap(buttons[0]);
		// The purchase first shows a waiting popup. An item not marked paid turns into CANCELED on
		// the next frame and leaves the money unchanged.
		Assert.Equal("Please wait...", Popup);
		Engine.Frame();
		Assert.Equal("CANCELED", Popup);
		Tap(MnPopup.ins.okButton);
		Assert.Equal(5000, Save.money);

		UM_InAppPurchaseManager.instance.MarkPaid("coins_1000");
		Tap(buttons[0]);
		// After one second the popup is still counting up. By three seconds it reads the full
		// +$1000, and the money is 6000.
		Engine.Run(1);
		Assert.StartsWith("+$", Popup);
		Assert.NotEqual("+$1000", Popup);
		Engine.Run(2);
		Assert.Equal("+$1000", Popup);
		Assert.Equal(6000, Save.money);
		Tap(MnPopup.ins.okButton);
		Assert.Null(Popup);

		// Unpaid, the unlock-all item changes nothing. Once marked paid, it sets uCars and shows
		// its popup.
		Tap(buttons[1]);
		Engine.Frame();
		Assert.False(Save.uCars);
		UM_InAppPurchaseManager.instance.MarkPaid("open_allcar");
		Tap(buttons[1]);
		Engine.Frame();
		Assert.Equal("All Motors Unlocked!", Popup);
		Assert.True(Save.uCars);
	}

	[Fact]
	public void RestoreReadsWhatTheStoreHoldsAsBought()
	{
		// Restoring trusts only what the store holds. A saved uCars with nothing bought is set
		// back to false.
		Start(s => s.uCars = true);
		Menu.RestorePurchase();
		Assert.Equal("Please wait...", Popup);
		Engine.Frame();
		Assert.Equal("PURCHASES RESTORED", Popup);
		Assert.False(Save.uCars);
		UM_InAppPurchaseManager.instance.MarkPaid("open_allcar");
		Menu.RestorePurchase();
		Engine.Frame();
		Assert.True(Save.uCars);
	}
}

public class ServiceTests : GameTest
{
	[Fact]
	public void SignInGivesNameScoreAndRankAndFacebookGivesNameAndPicture()
	{
		Start();
		// After sign-in the connect button is hidden, the rank reads 1, and SocialLogin is stored
		// as 1.
		Assert.False(Menu.gConnect.activeSelf);
		Assert.Equal("1", Menu.rankLabel.text);
		MnPlayer.ins.AddScore(12);
		Menu.UpdateAll();
		Assert.Equal("1", Menu.rankLabel.text);
		Assert.Equal("12", Menu.scoreLabel.text);
		Assert.Equal(1, PlayerPrefs.GetInt("SocialLogin"));

		Menu.FacebookLogin();
		Assert.True(MnPlayer.ins.profile.fbLog);
		Assert.Equal(1, PlayerPrefs.GetInt("FacebookLogin"));
		// The Facebook picture is expected as a 50-pixel-wide texture. Logout puts FacebookLogin
		// back to 0.
		Assert.Equal(50, Menu.avatarIcon.sprite2D.texture.width);
		MnFacebook.ins.Logout();
		Assert.Equal(0, PlayerPrefs.GetInt("FacebookLogin"));

		Application.LoadLevel(Scenes.MainMenuLevel);
		Engine.Run(2);
		// Reads the private static OnPlayerConnected delegate by reflection. Exactly one handler
		// must remain after the menu reloads, so reloading must not add a second subscription.
		Assert.Single(((Action)typeof(UM_GameServiceManager).GetField("OnPlayerConnected", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).GetInvocationList());
	}

	[Fact]
	public void InterstitialsPauseTimeAndSoundUntilClosedAndRewardedVideosPay()
	{
		Start();
		// While the interstitial is open, time and audio are paused. Both are restored after one
		// frame, and another frame loads the next ad.
		Assert.True(MnUltimate.ins.ShowAd());
		Assert.Equal(0, Time.timeScale);
		Assert.True(AudioListener.pause);
		Engine.Frame();
		Assert.Equal(1, Time.timeScale);
		Assert.False(AudioListener.pause);
		Engine.Frame();
		Assert.True(MnUltimate.ins.adReady);

		Menu.WatchVideo();
		// A rewarded video pays 200 (5000 to 5200).
		Assert.Equal(5200, Save.money);

		// In debug mode no ad is shown and the video pays nothing.
		MnDebug.ins.debugMode = true;
		Assert.False(MnUltimate.ins.ShowAd());
		Menu.WatchVideo();
		Assert.Equal(5200, Save.money);
	}

	[Fact]
	public void PushNotificationsAreSetUpWithTheReleaseApp()
	{
		Start();
		Assert.Equal("YOUR_ONESIGNAL_APP_ID", OneSignal.appId);
		Assert.NotNull(OneSignal.handler);
	}

	[Fact]
	public void PopupsShowLocalizedKeysAndRunTheirButtons()
	{
		Start();
		int ok = 0, declined = 0;
		System.Collections.Generic.List<EventDelegate> onOk = new System.Collections.Generic.List<EventDelegate>();
		EventDelegate.Set(onOk, () => ok++);
		// A single callback list gives only the OK button. The "waiting" key is shown through
		// localization as "Please wait...".
		MnPopup.ins.Show("waiting", onOk);
		Assert.Equal("Please wait...", Popup);
		Assert.False(MnPopup.ins.acceptButton.gameObject.activeSelf);
		Tap(MnPopup.ins.okButton);
		Assert.Equal(1, ok);

		System.Collections.Generic.List<EventDelegate> onDecline = new System.Collections.Generic.List<EventDelegate>();
		EventDelegate.Set(onDecline, () => declined++);
		// Two callback lists switch to the accept and decline buttons. A key without a translation
		// is shown as given.
		MnPopup.ins.Show("SomeKey", onOk, onDecline);
		Assert.Equal("SomeKey", Popup);
		Assert.False(MnPopup.ins.okButton.gameObject.activeSelf);
		Tap(MnPopup.ins.declineButton);
		Assert.Equal(1, declined);
	}

	[Fact]
	public void TheDebugOverlayShowsLogLinesAndFps()
	{
		Start();
		Assert.False(MnDebug.ins.debugParent.activeSelf);
		Assert.Equal("FPS: 51", MnDebug.ins.fpsText.text);
		MnDebug.ins.debugMode = true;
		// Forty lines are logged. The label must end with the latest line and stay between 300 and
		// 500 characters long.
		for (int i = 0; i < 40; i++)
			MnDebug.ins.Log("line " + i);
		Assert.EndsWith("\nline 39", MnDebug.ins.debugLabel.text);
		Assert.InRange(MnDebug.ins.debugLabel.text.Length, 300, 500);
	}
}
