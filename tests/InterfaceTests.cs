using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using SwipeControls;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class InterfaceTests : GameTest, System.IDisposable
{
	/// <summary>
	/// The names the plugin keys file gives to each SDK's line; the tests write "name=key" lines
	/// under them.
	/// </summary>
	const string OneAudienceId = "CiZwLJlPd39261781OITf0241vHJoGuCSmov", TutelaId = "BWqJswiu3146GHDH8287j2700gB";
	/// <summary>
	/// A fresh folder per test instance, so no two tests read each other's files; Dispose deletes
	/// it.
	/// </summary>
	readonly string folder = Path.Combine(Path.GetTempPath(), "interface-test-" + System.Guid.NewGuid().ToString("N"));
	/// <summary>
	/// Each variable's value from before WriteFile changed it, so Dispose can put it back.
	/// </summary>
	readonly List<(string name, string value)> savedEnv = new List<(string, string)>();
	Material[] looks;

	void System.IDisposable.Dispose()
	{
		// Reverse order: a variable set twice ends at the value it had before the first set, since
		// later entries hold values written by earlier calls.
		foreach ((string name, string value) in Enumerable.Reverse(savedEnv))
			System.Environment.SetEnvironmentVariable(name, value);
		if (Directory.Exists(folder))
			Directory.Delete(folder, true);
		// Base teardown runs only after files and variables are back.
		Dispose();
	}

	/// <summary>Writes a file in the test's own folder and points the variable at what it names.</summary>
	void WriteFile(string variable, string file, string text, bool named)
	{
		string path = Path.Combine(folder, file);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, text);
		// A variable that was unset is saved as null, and setting null later removes it again.
		savedEnv.Add((variable, System.Environment.GetEnvironmentVariable(variable)));
		// Named: the variable holds the file's own path; otherwise it holds the folder, and the
		// reader finds the relative path beneath it.
		System.Environment.SetEnvironmentVariable(variable, named ? path : folder);
	}

	static T Ui<T>(string name, Transform parent) where T : Component
	{
		var go = new GameObject(name, typeof(RectTransform));
		// False keeps the new object's local position rather than its world position.
		go.transform.SetParent(parent, false);
		return go.AddComponent<T>();
	}

	#region Settings

	static SettingsManager Settings()
	{
		var go = new GameObject("Settings");
		// Inactive while the sliders are assigned, so Awake runs at SetActive(true) with both
		// fields already set.
		go.SetActive(false);
		var settings = go.AddComponent<SettingsManager>();
		settings.soundSlider = Ui<Slider>("Sound", go.transform);
		settings.musicSlider = Ui<Slider>("Music", go.transform);
		go.SetActive(true);
		return settings;
	}

	[Fact]
	public void VolumeSlidersStartFullSetTheVolumesAndKeepThemAfterARestart()
	{
		SettingsManager settings = Settings();
		Assert.Equal((1f, 1f), (settings.soundSlider.value, settings.musicSlider.value));
		settings.soundSlider.value = 0.25f;
		settings.musicSlider.value = 0.5f;
		Assert.Equal((0.25f, 0.5f), (SoundManager.globalSoundsVolume, SoundManager.globalMusicVolume));
		Restart();
		// Statics go back to full so the values checked below must come from saved data, not from
		// the previous run.
		SoundManager.globalSoundsVolume = SoundManager.globalMusicVolume = 1f;
		settings = Settings();
		Assert.Equal((0.25f, 0.5f), (settings.soundSlider.value, settings.musicSlider.value));
		Assert.Equal((0.25f, 0.5f), (SoundManager.globalSoundsVolume, SoundManager.globalMusicVolume));
	}

	#endregion

	#region Skins shop

	/// <summary>
	/// The player wearing one of three materials, and the shop "Skins" with a template item whose
	/// mannequin previews the look.
	/// </summary>
	SkinsShop Shop(bool cloud)
	{
		SceneBuilder.Managers();
		var asset = SceneBuilder.Creature<Player>("Player", Vector3.zero, Animal.Side.Ally, true, typeof(CustomizeMaterialAbility));
		var look = asset.GetComponentInChildren<CustomizeMaterialAbility>(true);
		look.renderers = new Renderer[] { new GameObject("Body").AddComponent<MeshRenderer>() };
		look.renderers[0].transform.SetParent(look.transform, false);
		// Kept in a field so tests can compare by reference with Assert.Same.
		look.materials = looks = new[] { new Material(), new Material(), new Material() };
		Object.Instantiate(asset);

		var go = new GameObject("Skins");
		go.SetActive(false);
		var shop = go.AddComponent<SkinsShop>();
		shop.customizeName = typeof(CustomizeMaterialAbility).FullName;
		shop.useCloudData = cloud;
		// Red costs nothing and is the one worn at first.
		shop.skins = new[] { new Skin { name = "Red" }, new Skin { name = "Green", price = 60 }, new Skin { name = "Blue", price = 500 } };
		var items = new GameObject("Items", typeof(RectTransform)).transform;
		items.SetParent(go.transform, false);
		var item = shop.templateSkin = Ui<SkinShopItem>("Item", items);
		item.skinName = Ui<Text>("Name", item.transform);
		item.descriptionText = Ui<Text>("Description", item.transform);
		item.priceText = Ui<Text>("Price", item.transform);
		item.stateText = Ui<Text>("State", item.transform);
		item.buttonByItem = Ui<Image>("Button", item.transform);
		// Built on the template, so every item copied from it gets its own preview.
		Mannequin.CreateMannequin(item);
		// Woken last so the shop builds its items from a template with every field set.
		go.SetActive(true);
		return shop;
	}

	/// <summary>
	/// Searched for each time, because a restart makes a new shop.
	/// </summary>
	static SkinShopItem[] Items() => Object.FindObjectOfType<SkinsShop>().GetComponentsInChildren<SkinShopItem>();

	static Material Worn() => Player.Instance.GetAbility<CustomizeMaterialAbility>().renderers[0].sharedMaterial;

	[Fact]
	public void TheShopShowsCloudSkinsSellsOneAndKeepsItWornAfterARestart()
	{
		// Three rows, the same count as the shop's own skins; fewer or more are ignored.
		WriteFile("CLOUD_SHEETS_DIR", "balance/Skins.csv", "name,bonusStats,maxStats,price,description\nFox,0,1,0,Plain\nWolf,1,2,60,Fast\nBear,2,3,500,Strong\n", false);
		// 100 coins less Wolf's 60 leaves the 40 checked below.
		PlayerPrefs.SetInt("coins", 100);
		SkinsShop shop = Shop(true);
		Assert.Equal(new[] { "Fox", "Wolf", "Bear" }, Items().Select(i => i.skinName.text));
		// Items preview the materials by index: item 2 shows the third look.
		Assert.Same(looks[2], Items()[2].mannequin.GetComponentInChildren<Renderer>().sharedMaterial);
		shop.Select(1);
		Assert.Equal(40, PlayerPrefs.GetInt("coins"));
		Assert.Same(looks[1], Worn());
		Assert.Equal(new[] { "Select", "Selected", "Select" }, Items().Select(i => i.stateText.text));
		Restart();
		Shop(true);
		Assert.Same(looks[1], Worn());
		// An owned skin shows no price after the restart.
		Assert.False(Items()[1].priceText.gameObject.activeSelf);
	}

	[Fact]
	public void AnUnownedSkinIsNeitherSoldWithoutEnoughCoinsNorWornByStepping()
	{
		PlayerPrefs.SetInt("coins", 100);
		SkinsShop shop = Shop(false);
		// Blue costs 500, more than the 100 coins, so nothing is bought.
		shop.Select(2);
		Assert.Equal(100, PlayerPrefs.GetInt("coins"));
		Assert.Equal("Selected", Items()[0].stateText.text);
		// Stepping onto unowned Green does not put it on.
		shop.ChangeSkin(1);
		Assert.Same(looks[0], Worn());
		Restart();
		Shop(false);
		Assert.Same(looks[0], Worn());
	}

	[Fact]
	public void ChangeSkinWrapsFromTheFirstToTheLastAndBack()
	{
		// Marks skin 2 as owned under the shop's prefs key, so stepping back can land on it.
		PlayerPrefs.SetInt("Customizable_CustomizeMaterialAbility_2_bought", 1);
		SkinsShop shop = Shop(false);
		// From index 0, -1 wraps to 2.
		shop.ChangeSkin(-1);
		Assert.Same(looks[2], Worn());
		// From index 2, +1 wraps to 0.
		shop.ChangeSkin(1);
		Assert.Same(looks[0], Worn());
	}

	[Fact]
	public void CloudRowsOfAnotherCountLeaveTheShopsOwnSkins()
	{
		// Two rows against three skins.
		WriteFile("CLOUD_SHEETS_DIR", "balance/Skins.csv", "name,price\nFox,0\nWolf,60\n", false);
		Shop(true);
		Assert.Equal(new[] { "Red", "Green", "Blue" }, Items().Select(i => i.skinName.text));
	}

	#endregion

	#region Door

	static SimpleDoor Door()
	{
		var door = new GameObject("Door").AddComponent<SimpleDoor>();
		var box = door.gameObject.AddComponent<BoxCollider>();
		box.isTrigger = true;
		// A 4 by 2 by 4 trigger: z = ±1.5 is inside it, z = ±10 well out.
		box.size = new Vector3(4f, 2f, 4f);
		return door;
	}

	static Transform Walker(float z)
	{
		var go = new GameObject("Walker");
		go.transform.position = new Vector3(0f, 0f, z);
		go.AddComponent<BoxCollider>();
		return go.transform;
	}

	/// <summary>Where the free edge of the leaf is, one unit from the hinge along the door's right.</summary>
	static Vector3 Edge(SimpleDoor door) => door.transform.TransformPoint(Vector3.right);

	[Fact]
	public void TheDoorSwingsAwayFromWhoEntersAndClosesWhenTheyLeave()
	{
		SimpleDoor door = Door();
		Transform walker = Walker(1.5f);
		Host.Run(0.5f);
		// Someone on the +z side pushes the free edge to z = -1.
		Assert.Equal(-1f, Edge(door).z, 2);
		walker.position = new Vector3(0f, 0f, 10f);
		Host.Run(0.5f);
		// Closed again: the edge is back at x = 1.
		Assert.Equal(1f, Edge(door).x, 2);
	}

	[Fact]
	public void TheDoorOpensTheOtherWayFromBehindAndStaysOpenUntilTheLastOneLeaves()
	{
		SimpleDoor door = Door();
		Transform first = Walker(-1.5f);
		Host.Run(0.5f);
		Transform second = Walker(1f);
		Host.Run(0.5f);
		first.position = new Vector3(0f, 0f, -10f);
		Host.Run(0.5f);
		// Still open towards +z, as opened for the first walker, while the second is inside.
		Assert.Equal(1f, Edge(door).z, 2);
		second.position = new Vector3(0f, 0f, 10f);
		Host.Run(0.5f);
		Assert.Equal(1f, Edge(door).x, 2);
	}

	#endregion

	#region Swipe

	static SwipePanelLevel Panel(float leftBorderX)
	{
		var panel = new GameObject("Panel", typeof(RectTransform)).AddComponent<SwipePanelLevel>();
		panel.transform.position = new Vector3(100f, 50f, 0f);
		panel.leftBorderX = leftBorderX;
		panel.speed = 50f;
		// The mouse is already down at x = 500 before the swipe is switched on, so the drag is
		// measured from there.
		Host.SetMouse(new Vector3(500f, 300f), true);
		Host.Frame(0.02f);
		panel.SetActiveSwipe(true);
		return panel;
	}

	[Fact]
	public void ASwipeGivesItsMovementAndDragsThePanelAlong()
	{
		var swipe = new GameObject("Swipe").AddComponent<SimpleSwipe>();
		SwipePanelLevel panel = Panel(0f);
		Host.SetMouse(new Vector3(700f, 310f), true);
		Host.Frame(0.02f);
		// 200 and 10 pixels of movement read as 4 and 0.2, a fiftieth each.
		Assert.Equal(4f, swipe.dx, 3);
		Assert.Equal(0.2f, swipe.dy, 3);
		// The panel moves the full 200 pixels, from x = 100 to 300.
		Assert.Equal(new Vector3(300f, 50f, 0f), panel.transform.position);
	}

	[Theory]
	[InlineData(100f, 20f)]
	[InlineData(1200f, 540f)]
	public void TheDraggedPanelStopsAtItsLeftBorderAndAtHalfTheScreen(float mouseX, float x)
	{
		// A width of 1081 puts the half-screen stop at 540 after halving down.
		Host.ScreenWidth = 1081;
		SwipePanelLevel panel = Panel(20f);
		// From 500, x = 100 would put the panel at -300, held at the border of 20; x = 1200 would
		// put it at 800, held at 540.
		Host.SetMouse(new Vector3(mouseX, 300f), true);
		Host.Frame(0.02f);
		Assert.Equal(x, panel.transform.position.x);
	}

	[Fact]
	public void AReleasedSwipeReadsNothingUntilSwitchedOnAgain()
	{
		var swipe = new GameObject("Swipe").AddComponent<SimpleSwipe>();
		// The middle pass runs without SetIsOn after a release, so it reads 0.
		foreach (float dx in new[] { 2f, 0f, 2f })
		{
			if (dx > 0f)
				swipe.SetIsOn(true);
			Host.SetMouse(new Vector3(0f, 0f), true);
			Host.Frame(0.02f);
			Host.SetMouse(new Vector3(100f, 0f), true);
			Host.Frame(0.02f);
			Assert.Equal(dx, swipe.dx, 3);
			Host.SetMouse(new Vector3(100f, 0f), false);
			Host.Frame(0.02f);
		}
	}

	#endregion

	#region On-screen forward and back buttons

	static AdditionalControls Controls(AdditionalControls.ControlsOption option)
	{
		var go = new GameObject("Controls");
		go.SetActive(false);
		var controls = go.AddComponent<AdditionalControls>();
		controls.controlsToUse = option;
		// Only the forward button is flagged; the other stays the back button.
		Ui<ControlsButton>("Forward", go.transform).forward = true;
		Ui<ControlsButton>("Back", go.transform);
		go.SetActive(true);
		return controls;
	}

	static ControlsButton Button(AdditionalControls controls, bool forward) =>
		controls.GetComponentsInChildren<ControlsButton>(true).First(b => b.forward == forward);

	[Fact]
	public void TheForwardAndBackButtonsDriveTheForwardAxis()
	{
		AdditionalControls controls = Controls(AdditionalControls.ControlsOption.Both);
		var pointer = new PointerEventData();
		Button(controls, false).OnPointerDown(pointer);
		Host.Frame(0.02f);
		Assert.Equal(-1f, controls.axisValue);
		Button(controls, false).OnPointerUp(pointer);
		// Letting go puts the axis back to 0.
		Assert.Equal(0f, CrossPlatformInputManager.GetAxis("Forward"));
		// Entering forward without a press is enough to give 1.
		Button(controls, true).OnPointerEnter(pointer);
		Host.Frame(0.02f);
		Assert.Equal(1f, controls.axisValue);
	}

	[Theory]
	[InlineData(AdditionalControls.ControlsOption.Both, true, -1f)]
	[InlineData(AdditionalControls.ControlsOption.OnlyForward, false, 0f)]
	public void LeavingForwardGivesMinusOneOnlyWhileTheBackButtonIsShown(AdditionalControls.ControlsOption option, bool backShown, float axis)
	{
		AdditionalControls controls = Controls(option);
		var pointer = new PointerEventData();
		Button(controls, true).OnPointerDown(pointer);
		// Sliding off a pressed forward button reads -1, but only while the back button is shown.
		Button(controls, true).OnPointerExit(pointer);
		Assert.Equal(backShown, Button(controls, false).gameObject.activeSelf);
		Assert.Equal(axis, CrossPlatformInputManager.GetAxis("Forward"));
	}

	#endregion

	#region Ads

	AdsControl Ads()
	{
		SceneBuilder.Creature<Player>("Player", Vector3.zero, Animal.Side.Ally, false, typeof(Health));
		var ads = new GameObject("Ads").AddComponent<AdsControl>();
		// A private field, set by reflection.
		Set(ads, "adsOnDeath", true);
		// One frame so the ads component starts.
		Host.Frame(0.02f);
		return ads;
	}

	static void Damage(float amount, string cause) => Player.Instance.GetAbility<Health>().ApplyDamage(null, cause, amount);

	[Fact]
	public void AdsShowAfterALongTimeWithoutDamageAndOnEverySecondLossAcrossRestarts()
	{
		Host.SceneName = "game";
		Ads();
		Host.Run(151f, 0.5f);
		Assert.Equal(new[] { "lastDamage" }, AdInitializer.Instance.shown);
		Damage(1000f, "car");
		Assert.Contains(("Death", "car"), AnalyticsTracker.Instance.events);
		// The first death shows no lose ad.
		Assert.Single(AdInitializer.Instance.shown);
		Restart();
		Ads();
		Damage(1000f, "car");
		// The loss count survives the restart, so the second loss shows one.
		Assert.Equal("lose", AdInitializer.Instance.shown.Last());
	}

	[Fact]
	public void TheLastDamageAdWaitsForTheGameSceneAndTenSecondsWithoutDamage()
	{
		Ads();
		Host.Run(155f, 0.5f);
		Damage(1f, "bite");
		Host.SceneName = "game";
		// Nine seconds after the bite is too soon; eleven are enough.
		Host.Run(9f, 0.5f);
		Assert.Empty(AdInitializer.Instance.shown);
		Host.Run(2f, 0.5f);
		Assert.Equal(new[] { "lastDamage" }, AdInitializer.Instance.shown);
	}

	[Fact]
	public void APauseDoesNotRepeatTheLastDamageAdEveryFrame()
	{
		Host.SceneName = "game";
		Ads();
		Time.timeScale = 0f;
		Host.Run(160f, 0.5f);
		Assert.Single(AdInitializer.Instance.shown);
	}

	[Theory]
	[InlineData(false, true, 200f, 0)]
	[InlineData(true, false, 1f, 1)]
	[InlineData(true, true, 200f, 1)]
	public void AFirstLossShowsAnAdWhenEveryLossCountsOrTheLevelWasLong(bool adsOnDeath, bool everyNLose, float level, int shown)
	{
		AdsControl ads = Ads();
		Set(ads, "adsOnDeath", adsOnDeath);
		Set(ads, "everyNLose", everyNLose);
		Host.Run(level, 0.5f);
		Damage(1000f, "car");
		Assert.Equal(shown, AdInitializer.Instance.shown.Count(s => s == "lose"));
	}

	#endregion

	#region SDK starts

	/// <summary>
	/// A private static flag, reset by reflection before each simulated run.
	/// </summary>
	static readonly FieldInfo tutelaStarted = typeof(TutelaInit).GetField("isInited", BindingFlags.NonPublic | BindingFlags.Static);

	/// <summary>
	/// A new app run with these plugin keys: the plugin's listeners and TutelaInit's flag live for the
	/// whole process, so they start over; then the scene's SDK object wakes.
	/// </summary>
	void Sdks(string keys)
	{
		// True: the variable names the keys file itself.
		WriteFile("PLUGIN_KEYS_FILE", "plugin.keys", keys, true);
		tutelaStarted.SetValue(null, false);
		Tutela.TutelaSDK.APIKeys.Clear();
		((IDictionary)typeof(FyberPluginEvents).GetField("listeners", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		var go = new GameObject("Sdk");
		// Inactive so all three components wake together once added.
		go.SetActive(false);
		go.AddComponent<OneAudienceUnity>();
		go.AddComponent<OneAudienceStart>();
		go.AddComponent<TutelaInit>();
		go.SetActive(true);
	}

	[Fact]
	public void SdksTakeOptOutAndEmailAndStartWithTheirKeysOnceThePluginAllowsIt()
	{
		Sdks(OneAudienceId + "=audience-key\n" + TutelaId + "=tutela-key\n");
		OneAudienceStart.OptOut();
		OneAudienceStart.SetEmailAddress("player@example.com");
		var sdk = Object.FindObjectOfType<OneAudienceUnity>();
		Assert.Equal((true, "player@example.com"), (sdk.optedOut, sdk.emailAddress));
		// No keys reach either SDK before the plugin event.
		Assert.Empty(sdk.appKeys);
		Assert.Empty(Tutela.TutelaSDK.APIKeys);
		FyberPluginEvents.Raise("StartAgeDependentPlugins");
		Assert.Equal(new[] { "audience-key" }, sdk.appKeys);
		Assert.Equal(new[] { "tutela-key" }, Tutela.TutelaSDK.APIKeys);
	}

	[Theory]
	[InlineData(OneAudienceId, "audience-key", "")]
	[InlineData(TutelaId, "", "tutela-key")]
	public void AnSdkWithoutAConfiguredKeyDoesNotStart(string id, string audienceKey, string tutelaKey)
	{
		// Only one SDK's line is written; the other finds no key and gets none.
		Sdks(id + "=" + audienceKey + tutelaKey + "\n");
		FyberPluginEvents.Raise("StartAgeDependentPlugins");
		Assert.Equal(audienceKey, string.Concat(Object.FindObjectOfType<OneAudienceUnity>().appKeys));
		Assert.Equal(tutelaKey, string.Concat(Tutela.TutelaSDK.APIKeys));
	}

	#endregion
}
