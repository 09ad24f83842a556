// One short test for each job the app does, through the example's scenes and commands.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests : AppTest
{
	/// <summary>
	/// Loads the splash and expects that, within 1.2 seconds of game time, Setup1 is the active
	/// scene and 2 is recorded as the next available version.
	/// </summary>
	[Fact]
	public void StartUpVersionCheckSendsANewerServerVersionToTheUpdate()
	{
		Do("load Splash", "wait 1.2");
		Assert.Equal("Setup1", Engine.ActiveScene);
		Assert.Equal(2, GD._nextAvailableVersion);
	}

	/// <summary>
	/// Opens help and pages forward once, so the counter reads "2/6" and Previous appears. The Exit
	/// dialog is then checked both ways: No closes the panel, and Yes sets the engine's quit
	/// request.
	/// </summary>
	[Fact]
	public void MainMenuHelpPagesAndExitDialog()
	{
		Do("load mainmenu", "wait 0.1", "click Help", "click HelpPanel/Next", "wait 0.1");
		Assert.Equal("2/6", Get<Text>("HelpPanel/PageCount").text);
		Assert.True(Shown("Previous"));
		Do("click Exit", "click ExitPanel/No");
		Assert.False(Shown("ExitPanel"));
		Do("click Exit", "click ExitPanel/Yes");
		Assert.True(Engine.QuitRequested);
	}

	/// <summary>
	/// Samples the update partway through, 0.2 seconds after Setup1 starts. Step 3 (model download)
	/// is then at half progress, where the "50 %" label and a fillAmount of 0.5 agree. Two more
	/// seconds bring the main menu.
	/// </summary>
	[Fact]
	public void UpdateDownloadsEveryVersionAndStoresIt()
	{
		Do("load Splash", "wait 1.2", "wait 0.2");
		Assert.Equal("3. Downloading Models...", Get<Text>("SliderMessage").text);
		Assert.Equal("Estimated download size : 2 MB", Get<Text>("EstimatedSize").text);
		Assert.Equal(Color.black, Get<Image>("step3").color);
		Assert.Equal("50 %", Get<Text>("SliderProgress").text);
		Assert.Equal(0.5f, Get<Image>("Slider").fillAmount);
		Do("wait 2");
		Assert.Equal("mainmenu", Engine.ActiveScene);
		// Each version folder must hold exactly five files named after its version; for v1 these
		// are abv1, dsv1.dat, dsv1.xml, dsv1.zip and mapv1.xml. The names are sorted before the
		// comparison, so the order in which files are listed does not matter.
		foreach (string v in new[] { "v1", "v2" })
			Assert.Equal(new[] { "ab" + v, "ds" + v + ".dat", "ds" + v + ".xml", "ds" + v + ".zip", "map" + v + ".xml" }, Directory.GetFiles(DataFile("versions/" + v)).Select(Path.GetFileName).Order());
		// Both v1 and v2 were downloaded, and the stored AppVersion is 2.
		Assert.Equal(2, PlayerPrefs.GetInt("AppVersion"));
	}

	[Fact]
	public void CancellingAnUpdateRemovesThePartialVersions()
	{
		// Setting the next version by hand lets the test start at Setup1 without going through the
		// splash's server check.
		GD._nextAvailableVersion = 2;
		// Cancel is clicked 0.07 seconds in, while the update is still running, and must only
		// raise the confirmation panel.
		Do("load Setup1", "wait 0.07", "click Cancel");
		Assert.True(Shown("CancelPanel"));
		Do("click CancelPanel/Yes", "wait 0.1");
		Assert.Equal("mainmenu", Engine.ActiveScene);
		// Confirming returns to the main menu and removes the partly written v1 folder.
		Assert.False(Directory.Exists(DataFile("versions/v1")));
	}

	[Fact]
	public void LoadingLocalContentMergesEveryVersionThenOpensTheARView()
	{
		// After a full update, opening the AR view merges both versions into six augment items,
		// and the v2 bundle gives its door prefab. Running Setup1b afterwards checks that the same
		// bundle still gives the door.
		Update();
		Do("click Open", "wait 4.6");
		Assert.Equal("Setup2", Engine.ActiveScene);
		Assert.Equal(6, GD._augmentItems._items.Count);
		Assert.NotNull(GD._assetBundles["abv2"].LoadAsset("door"));
		Do("load Setup1b", "wait 4.6");
		Assert.NotNull(GD._assetBundles["abv2"].LoadAsset("door"));
	}

	[Fact]
	public void EveryMappedTargetGetsItsContentAndAnUnmappedOneIsHidden()
	{
		// The wheel rim's renderer stays off until the wheel is tracked; after that, both its
		// renderer and its collider are on. The poster target has no content mapped, so nothing
		// named IT_poster may be shown.
		OpenAR();
		Renderer rim = Get<Renderer>("IT_wheel/wheel(Clone)/rim");
		Assert.False(rim.enabled);
		Do("track wheel");
		Assert.True(rim.enabled && rim.GetComponent<Collider>().enabled);
		Assert.NotNull(Find("IT_seat/seat(Clone)"));
		Assert.NotNull(Find("IT_door/door(Clone)"));
		Assert.Equal("car.mp4", Get<MediaPlayerCtrl>("IT_car/0").m_strFileName);
		Assert.True(Get<ObjectInfoScript>("IT_engine/engineinfo(Clone)/block")._canShowInfo);
		Assert.False(Shown("IT_poster"));
	}

	[Fact]
	public void AMarkerVideoCountsDownPlaysAndEndsInTheModelView()
	{
		// The play button counts down 3, 2, 1 in one-second steps, and after the third second the
		// video plays. 5.1 seconds later the video has ended, the car model, Replay and ColorPanel
		// are shown, and the video's mesh is hidden.
		OpenAR();
		Do("track car", "wait 0.1");
		TextMesh countdown = Get<TextMesh>("IT_car/PlayButton(Clone)/Countdown");
		Assert.Equal("3", countdown.text);
		Do("wait 1");
		Assert.Equal("2", countdown.text);
		Do("wait 1");
		Assert.Equal("1", countdown.text);
		Do("wait 1");
		MediaPlayerCtrl video = Get<MediaPlayerCtrl>("IT_car/Video(Clone)");
		Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, video.GetCurrentState());
		Do("wait 5.1");
		Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.END, video.GetCurrentState());
		Assert.True(Shown("IT_car/carmodel(Clone)") && Shown("Replay") && Shown("ColorPanel"));
		Assert.False(video.GetComponent<MeshRenderer>().enabled);
	}

	[Fact]
	public void TappingAnInfoObjectOpensItsInfoPanel()
	{
		// With the engine target tracked, a touch that begins and ends at 0 0 fills the info panel
		// with the engine's title and description. Close then hides the panel.
		OpenAR();
		Do("track engine", "touch 0 0 began", "touch 0 0 ended");
		Assert.Equal("Engine", Get<Text>("InfoPanel/Title").text);
		Assert.Equal("Four cylinders, two litres.", Get<Text>("InfoPanel/Description").text);
		Do("click InfoPanel/Close");
		Assert.False(Shown("InfoPanel"));
	}

	[Fact]
	public void ColourButtonsAndSwatchesRecolourTheModel()
	{
		// Colour button 1 sets the paint to colour 1, and a touch at x 204 then sets it to colour
		// 2. Swatch1's mesh keeps colour 1 in its shared material, so the touch changed only the
		// paint.
		Do("load Setup2", "wait 0.1");
		Assert.Equal(Scenes.Colors[0], Scenes.Paint.color);
		Do("click ColorPanel/1");
		Assert.Equal(Scenes.Colors[1], Scenes.Paint.color);
		Do("touch 204 0 began");
		Assert.Equal(Scenes.Colors[2], Scenes.Paint.color);
		Assert.Equal(Scenes.Colors[1], Get<MeshRenderer>("Swatch1/Mesh").sharedMaterial.color);
	}

	[Fact]
	public void InfoMarkersToggleAndTheInfoBoxOpens()
	{
		// One click hides the info markers and relabels the toggle "Show Info Marker". Opening the
		// info box shows its panel and switches the button's sprite to "minus".
		Do("load Setup2", "wait 0.1", "click ToggleInfoMarkers");
		Assert.False(Shown("InfoMarkers"));
		Assert.Equal("Show Info Marker", Get<Text>("ToggleInfoMarkers/Label").text);
		Do("click InfoBoxButton");
		Assert.True(Shown("InfoBoxPanel"));
		Assert.Equal("minus", Get<Image>("InfoBoxButton").sprite.name);
	}

	[Fact]
	public void ConnectivityIsCheckedPeriodicallyWhenAppTypeIsOne()
	{
		// With apptype 1 in the prefs, connectivity is checked without any command: it reads as
		// online at first. Within ten seconds of the requests being pointed at a closed port, it
		// reads as offline.
		Prefs("apptype=1");
		Do("load Setup2", "wait 0.1");
		Assert.True(GD._isInternetAvailable);
		Offline();
		Do("wait 10");
		Assert.False(GD._isInternetAvailable);
	}

	[Fact]
	public void TheUpdateIconPulsesWhileAnUpdateIsAvailable()
	{
		// Cancelling the update still leaves an update available. After 0.3 seconds the update
		// icon has grown past 1.1 in x, and the update-available panel is shown.
		Prefs("apptype=1");
		Do("load Splash", "wait 1.1", "click Cancel", "click CancelPanel/Yes", "wait 0.3");
		Assert.True(GD._isUpdateAvailabe);
		Assert.True(Find("UpdateIcon").transform.localScale.x > 1.1f);
		Assert.True(Shown("UpdateAvailablePanel"));
	}

	[Fact]
	public void ResetDataDeletesPrefsAndVersionsThenOpensTheARView()
	{
		// ResetData, run after a full update, removes the AppVersion key and the versions folder,
		// and opens Setup2 within 1.1 seconds.
		Update();
		Do("load ResetData", "wait 1.1");
		Assert.False(PlayerPrefs.HasKey("AppVersion"));
		Assert.False(Directory.Exists(DataFile("versions")));
		Assert.Equal("Setup2", Engine.ActiveScene);
	}

	[Fact]
	public void SplashGoesToTheARViewAfterItsWaitWhileItsSpinnerTurns()
	{
		// After half a second the spinner has turned away from 0 degrees about z. The scene is
		// still SplashAR at 2.9 seconds and has become Setup2 by 3.1 seconds.
		Do("load SplashAR", "wait 0.5");
		Assert.NotEqual(0, Find("SplashLoading").transform.localEulerAngles.z);
		Do("wait 2.4");
		Assert.Equal("SplashAR", Engine.ActiveScene);
		Do("wait 0.2");
		Assert.Equal("Setup2", Engine.ActiveScene);
	}

	[Fact]
	public void LocalContentChainLoadsBundlesAndTheCurrentDataSetThenOpensTheARView()
	{
		// The mapping event is raised by hand, and 0.2 seconds later both version bundles are
		// loaded. Four seconds after that, the v2 data set is stored in the vault and the AR view
		// is open.
		Update();
		Do("load LocalContent", "notify MappingXMLDownloadedEvent", "wait 0.2");
		Assert.Equal(2, GD._assetBundles.Count);
		Do("wait 4");
		Assert.True(File.Exists(DataFile("vault/dataset/dsv2.xml")));
		Assert.Equal("Setup2", Engine.ActiveScene);
	}
}
