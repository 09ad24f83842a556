// The scenes of the app, built as Unity would load them: the objects each scene's scripts read, their fields set as the inspector would. Placeholders are blank.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using Vuforia;
using WelraVel.Inputs;

public static class Scenes
{
	/// <summary>
	/// Both ColorChangers get this array, and Setup2 builds one world swatch per entry, so Swatch0
	/// to Swatch2 line up with red, green and blue.
	/// </summary>
	public static readonly Color[] Colors = { new Color(1, 0, 0), new Color(0, 1, 0), new Color(0, 0, 1) };
	/// <summary>
	/// Created anew by each Setup2 build and shared by the Body renderer, every swatch mesh and
	/// both ColorChangers' _targetMaterials, so all of them hold one Material object.
	/// </summary>
	public static Material Paint { get; private set; }

	/// <summary>
	/// Each builder runs inside Engine.LoadScene in building mode, when adding a component sends no
	/// Awake or OnEnable; every field set here is therefore in place before any script's Awake
	/// runs.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("Splash", () =>
		{
			Obj("preLoading", null, typeof(preLoading));
			Obj("SplashLoading", null, typeof(SplashLoading));
			Obj("InternetCheck", null, typeof(InternetCheck));
		});
		Engine.RegisterScene("SplashAR", () =>
		{
			// Set right after the component is added; since messages wait until the builder
			// finishes, SplashScreenToARscene already sees 3 seconds when its Awake runs.
			Obj("SplashScreenToARscene", null, typeof(SplashScreenToARscene)).GetComponent<SplashScreenToARscene>()._waitTimeInSec = 3;
			Obj("SplashLoading", null, typeof(SplashLoading));
		});
		Engine.RegisterScene("mainmenu", MainMenu);
		Engine.RegisterScene("Setup1", Setup1);
		Engine.RegisterScene("Setup1b", () =>
		{
			VuforiaXMLMapperLocalMode mapper = Obj("VuforiaXMLMapperLocalMode", null, typeof(VuforiaXMLMapperLocalMode)).GetComponent<VuforiaXMLMapperLocalMode>();
			// Made with Obj rather than Panel, so this dialog starts active, unlike the panels
			// elsewhere.
			mapper._DialogError = Obj("DialogError");
			Button("UpdateNow", mapper._DialogError.transform, mapper.Dialog_UpdateNow_Btn);
			Button("UpdateLater", mapper._DialogError.transform, mapper.Dialog_UpdateLater_Btn);
			GameObject loading = Obj("Loading", null, typeof(LoadingRotaion));
			loading.GetComponent<LoadingRotaion>()._loadingObject = Img("Spinner", loading.transform);
		});
		Engine.RegisterScene("Setup2", Setup2);
		Engine.RegisterScene("ResetData", () => Obj("ResetData", null, typeof(ClearPlayerprefs), typeof(ResetDataSceneManager)));
		Engine.RegisterScene("LocalContent", () => Obj("LocalContent", null, typeof(AssetBundleLoaderLocalMode), typeof(DataSetDownloaderLocalMode), typeof(SequenceManagerLocalMode)));
	}

	static void MainMenu()
	{
		GameObject menu = Obj("MainMenu");
		// MainmenuUI's fields are filled through Set, which reaches private fields by reflection,
		// while its handler methods are handed to the buttons directly.
		MainmenuUI ui = menu.AddComponent<MainmenuUI>();
		Transform m = menu.transform;
		// Button returns the new GameObject, so the Download button is both wired to
		// _GetUpdatesBtn and stored as _downloadButton.
		Set(ui, "_downloadButton", Button("Download", m, ui._GetUpdatesBtn));
		Button("Open", m, ui._OpenAugmentedScene);
		Button("Help", m, ui._Help);
		Button("Exit", m, ui._Exit);
		GameObject help = Obj("HelpPanel", m);
		Set(ui, "_helpPanel", help);
		Set(ui, "_helpScrollBar", Obj("Scrollbar", help.transform, typeof(Scrollbar)).GetComponent<Scrollbar>());
		Set(ui, "_helpOk", Button("Ok", help.transform, ui._Help_Ok));
		Set(ui, "_helpNext", Button("Next", help.transform, ui._Help_Next));
		Set(ui, "_helpPrevious", Button("Previous", help.transform, ui._Help_Previous));
		Set(ui, "_helpPagecount", Label("PageCount", help.transform));
		// Panel builds a hidden panel holding one button per name and handler pair, here Yes and
		// No.
		Set(ui, "_exitPanel", Panel("ExitPanel", m, ("Yes", ui._Exit_Yes), ("No", ui._Exit_No)));
		Set(ui, "_updateAvailablePanel", Panel("UpdateAvailablePanel", m, ("Now", ui._updateAvailable_updatenow), ("Later", ui._updateAvailable_updatelater)));
		GameObject loading = Obj("LoadingPanel", m, typeof(LoadingRotaion));
		loading.GetComponent<LoadingRotaion>()._loadingObject = Img("Spinner", loading.transform);
		Set(ui, "_loadingPanel", loading);
		Set(ui, "_updatePanel2", Panel("UpdatePanel2", m, ("Ok", ui._updatePanel2_ok)));
		Set(ui, "_noInternetPanel", Panel("NoInternetPanel", m, ("Ok", ui._noInternetPanel_ok)));
		// No field points at UpdateIcon; its UpdateListener shares the object with an Image.
		Obj("UpdateIcon", m, typeof(Image), typeof(UpdateListener));
		Obj("InternetCheck", null, typeof(InternetCheck));
	}

	static void Setup1()
	{
		GameObject screen = Obj("Setup1");
		Transform s = screen.transform;
		versionManager vm = screen.AddComponent<versionManager>();
		// Image names drop the leading underscore: _step3 is stored as an Image named step3.
		foreach (string step in new[] { "_step1", "_step2", "_step3", "_step4" }) Set(vm, step, Img(step.Substring(1), s));
		Set(vm, "_commonSlider", Img("Slider", s));
		Set(vm, "_commonSlider_msg", Label("SliderMessage", s));
		Set(vm, "_commonSlider_Progress", Label("SliderProgress", s));
		Set(vm, "_estimatingDownloadSizeTxt", Label("EstimatedSize", s));
		// One object carries all three downloaders, so they become active and inactive together.
		Obj("Downloaders", null, typeof(VuforiaXMLMapper), typeof(DataSetDownloader), typeof(AssetBundleDownloader));
		SequenceManager sequence = Obj("SequenceManager", null, typeof(SequenceManager)).GetComponent<SequenceManager>();
		Button("Cancel", s, sequence._CancelBtn);
		// SequenceManager's panels are assigned directly rather than through Set.
		sequence._cancelPanel = Panel("CancelPanel", s, ("Yes", sequence._Cancel_yes), ("No", sequence._Cancel_no));
		sequence._errorPanel = Panel("ErrorPanel", s, ("Ok", sequence._Error_ok));
		Obj("InternetCheck", null, typeof(InternetCheck));
	}

	static void Setup2()
	{
		Obj("PLEventManager", null, typeof(PLEventManager), typeof(TargetContentManager));
		GameObject arCamera = Obj("ARCamera", null, typeof(VuforiaAbstractBehaviour));
		GameObject camera = Obj("Camera", arCamera.transform, typeof(Camera));
		// Tagged MainCamera so Camera.main finds it; Engine.Frame casts touch rays from that
		// camera and sends no OnMouseDown without one.
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		Obj("DataSetLoader", null, typeof(DataSetLoader));
		// contents starts as an empty list rather than null.
		Obj("RuntimeImageTargetListener", null, typeof(RuntimeImageTargetListener)).GetComponent<RuntimeImageTargetListener>().contents = new List<Transform>();
		GameObject ground = Obj("Ground", null, typeof(BoxCollider));
		ground.layer = 8;
		ground.transform.position = new Vector3(0, 0, 5);
		// Ground is a 10000 by 10000 by 1 box centred at z 5 on layer 8, a wide collider for
		// raycasts to land on.
		ground.GetComponent<BoxCollider>().size = new Vector3(10000, 10000, 1);
		Obj("EventSystem", null, typeof(EventSystem));
		Obj("InternetCheck", null, typeof(InternetCheck), typeof(NoteInternetStatus));
		// Paint must exist before the Body, the colour changers and the swatches below take it.
		Paint = new Material("Paint");

		GameObject hud = Obj("HUD");
		Transform h = hud.transform;
		GameObject infoButton = Obj("InfoButton", h);
		// The info button starts inactive; the same object is given to PrefabBank as _infobtnRef
		// and to TouchPinchManager as _infoicon.
		infoButton.SetActive(false);

		PrefabBank bank = Obj("PrefabBank", null, typeof(PrefabBank)).GetComponent<PrefabBank>();
		GameObject video = Obj("Video", null, typeof(MeshRenderer), typeof(MediaPlayerCtrl));
		video.GetComponent<MediaPlayerCtrl>().m_bAutoPlay = true;
		GameObject playButton = Obj("PlayButton", null, typeof(BoxCollider), typeof(EMTPlayButton));
		playButton.transform.position = new Vector3(0, 0, -0.2f);
		// Countdown is added before Prefab(playButton) because MakePrefab marks only the children
		// present when it runs; a child added afterwards would stay in the scene.
		Obj("Countdown", playButton.transform, typeof(TextMesh));
		// Each prefab leaves Engine's object list, getting no Awake, Start or Update, and is kept
		// only through the PrefabBank references.
		bank._videoPrefabRef = Prefab(video);
		bank._videoPlayButtonPrefabRef = Prefab(playButton);
		bank._videoPlayButtonIconPrefabRef = Prefab(Obj("PlayIcon", null, typeof(MeshRenderer)));
		bank._noInternetIconPrefabRef = Prefab(Obj("NoInternetIcon", null, typeof(MeshRenderer), typeof(BoxCollider), typeof(NoInternetConnectionIconGameplay)));
		bank._infobtnRef = infoButton;

		CameraManager cameraManager = Obj("CameraManager", null, typeof(CameraManager)).GetComponent<CameraManager>();
		TouchPinchManager touch = Obj("TouchPinchManager", null, typeof(TouchPinchManager)).GetComponent<TouchPinchManager>();
		touch._infoicon = infoButton;
		touch._infoPanel = Obj("InfoPanel", h);
		touch._infoTitle = Label("Title", touch._infoPanel.transform);
		touch._infoDesc = Label("Description", touch._infoPanel.transform);
		Button("Close", touch._infoPanel.transform, touch.closeButton);
		// These sprites carry only a name, which is what the show command prints after sprite=.
		touch._rotaionImage = new Sprite("rotation");
		touch._ZoomImage = new Sprite("zoom");
		touch._directionImage = new Sprite("direction");

		InfoBoxToggler toggler = Obj("InfoBoxToggler", null, typeof(InfoBoxToggler)).GetComponent<InfoBoxToggler>();
		Set(toggler, "_infoBoxCanvas", Obj("InfoMarkers", h));
		// The toggle is both a button calling toggler._Toggle and the object videoplayerUI keeps
		// as _toggleInfoMarkerIcon; its Label child becomes the toggler's _label.
		GameObject toggle = Button("ToggleInfoMarkers", h, toggler._Toggle);
		Set(toggler, "_label", Label("Label", toggle.transform));

		UIInfoBox infoBox = Obj("UIInfoBox", null, typeof(UIInfoBox)).GetComponent<UIInfoBox>();
		Set(infoBox, "_cameraRef", camera.transform);
		Set(infoBox, "_plusIcon", new Sprite("plus"));
		Set(infoBox, "_minusIcon", new Sprite("minus"));
		// AddComponent returns the new Image, so _iconButton stores that Image rather than the
		// button's GameObject.
		Set(infoBox, "_iconButton", Button("InfoBoxButton", h, infoBox._ToggleInfoBox).AddComponent<Image>());
		Set(infoBox, "_InfoPanel", Obj("InfoBoxPanel", h));

		videoplayerUI player = Obj("videoplayerUI", null, typeof(videoplayerUI)).GetComponent<videoplayerUI>();
		// colorPanel is shared: videoplayerUI holds it as _ColorPnl and the UI ColorChanger holds
		// its Transform as _colorPanel.
		GameObject colorPanel = Obj("ColorPanel", h);
		Set(player, "_camManager", cameraManager);
		Set(player, "tpmRef", touch);
		Set(player, "_showroomBtn", Obj("ShowroomButton", h));
		Set(player, "_bookADemoPnl", Obj("BookADemoPanel", h));
		Set(player, "_ColorPnl", colorPanel);
		Set(player, "_toggleInfoMarkerIcon", toggle);
		Set(player, "_replayVideoBtn", Button("Replay", h, player._ReplayVideo));
		Set(player, "_skipVideoBtn", Button("Skip", h, player._SkipVideo));
		Set(player, "_infoBoxTogglerRef", toggler);

		GameObject showroom = Obj("Showroom");
		Obj("Body", showroom.transform, typeof(MeshRenderer), typeof(ZoomingObject)).GetComponent<MeshRenderer>().sharedMaterial = Paint;

		ColorChanger buttons = Obj("ColorButtons", null, typeof(ColorChanger)).GetComponent<ColorChanger>();
		// This ColorChanger is marked UI based and gets a ColorButton prefab; the Swatches one
		// below leaves _isUIBased at its default and has no prefab.
		Set(buttons, "_isUIBased", true);
		Set(buttons, "_targetMaterials", new[] { Paint });
		Set(buttons, "_colors", Colors);
		Set(buttons, "_colorPanel", colorPanel.transform);
		// The prefab's Transform is stored, not its GameObject.
		Set(buttons, "_colorButtonPrefab", Prefab(Obj("ColorButton", null, typeof(Image), typeof(Button))).transform);

		GameObject swatches = Obj("Swatches", null, typeof(ColorChanger));
		Set(swatches.GetComponent<ColorChanger>(), "_targetMaterials", new[] { Paint });
		Set(swatches.GetComponent<ColorChanger>(), "_colors", Colors);
		for (int i = 0; i < Colors.Length; i++)
		{
			GameObject swatch = Obj("Swatch" + i, swatches.transform, typeof(BoxCollider), typeof(ColorItem));
			// Swatches sit 2 units apart on x: 200, 202 and 204 for i = 0, 1, 2.
			swatch.transform.position = new Vector3(200 + 2 * i, 0, 0);
			Obj("Mesh", swatch.transform, typeof(MeshRenderer)).GetComponent<MeshRenderer>().sharedMaterial = Paint;
			// Each ColorItem's _targetMeshes refers only to its own swatch.
			Set(swatch.GetComponent<ColorItem>(), "_targetMeshes", new[] { swatch.transform, swatch.transform });
		}
	}

	/// <summary>
	/// Components are added at construction, and during a scene build they get no messages yet; the
	/// object is parented only when a parent is given.
	/// </summary>
	static GameObject Obj(string name, Transform parent = null, params Type[] types)
	{
		GameObject go = new GameObject(name, types);
		if (parent != null) go.transform.SetParent(parent);
		return go;
	}

	/// <summary>
	/// Returns its argument so the object being built can be wrapped inline.
	/// </summary>
	static GameObject Prefab(GameObject go)
	{
		Engine.MakePrefab(go);
		return go;
	}

	static GameObject Button(string name, Transform parent, UnityAction onClick)
	{
		GameObject go = Obj(name, parent, typeof(Button));
		go.GetComponent<Button>().onClick.AddListener(onClick);
		return go;
	}

	static GameObject Panel(string name, Transform parent, params (string name, UnityAction onClick)[] buttons)
	{
		GameObject panel = Obj(name, parent);
		foreach (var b in buttons) Button(b.name, panel.transform, b.onClick);
		// Deactivated after its buttons are added, so the whole panel starts hidden; during a
		// build this sends no OnDisable.
		panel.SetActive(false);
		return panel;
	}

	/// <summary>
	/// Label and Img return the component rather than the GameObject, so Set stores a Text or an
	/// Image.
	/// </summary>
	static Text Label(string name, Transform parent) { return Obj(name, parent, typeof(RectTransform), typeof(Text)).GetComponent<Text>(); }
	static Image Img(string name, Transform parent) { return Obj(name, parent, typeof(Image)).GetComponent<Image>(); }

	/// <summary>Sets a serialized field as the inspector would.</summary>
	static void Set(Component target, string field, object value)
	{
		// Public and private instance fields are both reached; a misspelled name makes GetField
		// return null, and this line then throws NullReferenceException while the scene is built.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}
}
