/*
 * Builds the screens around a run from plain GameObjects and checks what each shows, saves or
 * sends. Each test starts from a fresh TestWorld and runs its scene forward with Host.Step,
 * Host.StepSeconds, Host.Click, Host.Swipe-style input and Host.SetMouse, then checks the
 * resulting objects, PlayerPrefs, JavaLog and UmengLog. PlayerPrefs outlive Host.Reset, so the
 * restart tests rebuild a scene after Reset to read back what was saved. The builder methods
 * (SelectionScreen, NameCard, Languages, SoundPanel, ResultsScreen, ExitScene) each end with a
 * step so their components have started before the test acts.
 */
using System;
using System.IO;
using System.Linq;
using JavaStandIns;
using UnityEngine;
using Xunit;

/// <summary>
/// Ranking charts, name card, language, sound settings, share, mail / more games / exit.
/// </summary>
public class ScreenTests : TestWorld
{
	// ---- builders: what the scenes and menu prefabs hold ----

	// A text asset of the given name and text, as an inspector field holds one.
	static TextAsset Text(string name, string text) { return new TextAsset(text) { name = name }; }

	// An NGUI button that fades when clicked (UIFadeManager over its sprite).
	static GameObject FadeButton(string name, params Type[] more)
	{
		// The sprite and its fade manager come first, then the listener types given in more.
		return Make(name, new[] { typeof(UISprite), typeof(UIFadeManager) }.Concat(more).ToArray());
	}

	/// <summary>
	/// The prefab array is sized to the titles so every title has a matching character slot.
	/// </summary>
	static StaticData Characters(params string[] titles)
	{
		return Built<StaticData>("StaticData", s => { s.characterTitle = titles; s.characterPrefab = new GameObject[titles.Length]; });
	}

	static void PressEscape()
	{
		// Down and up land on separate frames, so the code sees one press; each later call can
		// register a new press.
		Host.SetKey(KeyCode.Escape, true); Host.Step();
		Host.SetKey(KeyCode.Escape, false); Host.Step();
	}

	// ---- Ranking charts ----

	const string Res = "640_1136";

	// The scene's state points multyTransformConfig slides a panel between.
	static void StatePoints(string panel, Vector3 start, Vector3 target)
	{
		// Every panel's points share one root, so the second call finds the root made by the first
		// and adds to it.
		GameObject root = GameObject.Find(Res + "Points") ?? new GameObject(Res + "Points");
		Child(root, "StartPoint" + panel).transform.position = start;
		Child(root, "TargetPoint" + panel).transform.position = target;
	}

	static T On<T>(GameObject parent, string name) where T : Component { return Child(parent, name, typeof(T)).GetComponent<T>(); }

	// The character selection screen (scenery + its menu) with the Charts menu it opens.
	void SelectionScreen(string chartLines, int highScore)
	{
		// A negative highScore leaves the HighScore key unset, which the no-high-score case relies
		// on.
		if (highScore >= 0) PlayerPrefs.SetInt("HighScore", highScore);
		Add<GameManager>("GameManager"); Add<DataManager>("DataManager");
		GameObject hero = Host.NewPrefab("Hero"); hero.AddComponent<PlayerAnimation>();
		// The only character is titled "Ace", which is the name the player's own chart row shows.
		Built<StaticData>("StaticData", s => { s.characterPrefab = new[] { hero }; s.characterTitle = new[] { "Ace" }; });
		Add<fadeManager>("FadeManager"); Add<PlayingCameraAdjust>("CameraAdjust"); Add<MenuLoader>("MenuLoader");
		Make("MainCamera", typeof(Camera), typeof(CameraController)).tag = "MainCamera";
		Add<BeingHitEffect>("BeingHitEffect");

		GameObject sel = UiPrefab("CharacterSelectionNew");
		NewCharacterSelectionListener ncsl = sel.AddComponent<NewCharacterSelectionListener>();
		ncsl.btnGift001 = Child(sel, "Gift1"); ncsl.btnGift002 = Child(sel, "Gift2"); ncsl.btnGift003 = Child(sel, "Gift3");
		ncsl.btnPre = Child(sel, "Pre"); ncsl.btnNext = Child(sel, "Next"); ncsl.btnLock = Child(sel, "Lock");
		ncsl.lockPanels = new UIPanel[0];
		ncsl.uiCamera = On<Camera>(sel, "SelectionCamera");
		ncsl.touchArea_LeftTop = Child(sel, "TouchLeftTop").transform; ncsl.touchArea_RightButtom = Child(sel, "TouchRightBottom").transform;

		GameObject charts = UiPrefab("Charts");
		// With an orthographic size of 1 and the viewport corners at ±0.5, the chart rows are laid
		// out in the same units as unitHeight (0.1).
		Camera uiCam = On<Camera>(charts, "ChartCamera");
		uiCam.orthographic = true; uiCam.orthographicSize = 1;
		UIViewport view = On<UIViewport>(charts, "Viewport");
		view.sourceCamera = uiCam;
		(view.topLeft = Child(charts, "TopLeft").transform).position = new Vector3(-0.5f, 0.5f, 0);
		(view.bottomRight = Child(charts, "BottomRight").transform).position = new Vector3(0.5f, -0.5f, 0);
		GameObject list = Child(charts, "ChartList", typeof(multyTransformConfig), typeof(chartsGrooveListener));
		chartsGrooveListener cg = list.GetComponent<chartsGrooveListener>();
		cg.back_MtConfig = On<multyTransformConfig>(charts, "ChartBack");
		cg.uiViewport = view; cg.unitHeight = 0.1f;
		cg.tAsset_Chart = Text("Charts", chartLines);
		// Five rows are shown at a time; the chart text can hold more lines than that, and the
		// list scrolls over them.
		cg.npListeners = new NamePanel_Listener[5];
		for (int i = 0; i < 5; i++)
		{
			NamePanel_Listener row = cg.npListeners[i] = On<NamePanel_Listener>(list, "Row" + i);
			row.labelNumber = On<UILabel>(row.gameObject, "Number");
			row.labelScore = On<UILabel>(row.gameObject, "Score");
			row.labelName = On<UILabel>(row.gameObject, "Name");
		}
		// RankBack gets its own fade manager and collider so it can be clicked, and it reports to
		// the chart listener.
		Child(charts, "RankBack", typeof(UISprite), typeof(UIFadeManager), typeof(BoxCollider), typeof(RankBack)).GetComponent<RankBack>().cgListener = cg;
		// Both the list and its back slide from the origin to (2, 0, 0) when the charts are
		// closed.
		StatePoints("ChartList", Vector3.zero, new Vector3(2, 0, 0));
		StatePoints("ChartBack", Vector3.zero, new Vector3(2, 0, 0));
		// This step starts the menu and the charts before the scenery is made.
		Host.Step();

		GameObject effect = Host.NewPrefab("SelectEffect"); effect.AddComponent<NcCurveAnimation>();
		Built<CharacterSelectionSceneryListener>("Scenery", c =>
		{
			c.cameraTransform = Make("CameraPoint").transform; c.playerTransform = Make("PlayerPoint").transform;
			c.selectionEffect = effect;
		});
		Host.Step();
	}

	// Opens the charts as the Charts button of the selection menu does, and lets them scroll to the player.
	static NamePanel_Listener[] OpenCharts()
	{
		// Passing null calls the handler just as the Charts button would.
		NewCharacterSelectionListener.instance.ChartClick(null);
		// Six seconds let the list finish scrolling to the player's row.
		Host.StepSeconds(6f);
		// Inactive rows are included, so a hidden row shows up as "-" in Row.
		return GameObject.Find(Res + "Charts(Clone)").GetComponentsInChildren<NamePanel_Listener>(true);
	}

	static string Row(NamePanel_Listener r)
	{
		// An active row reads "number score name", with " *" added when the name is red, which
		// marks the player's own entry.
		return r.gameObject.activeSelf ? r.labelNumber.text + " " + r.labelScore.text + " " + r.labelName.text + (r.labelName.color == Color.red ? " *" : "") : "-";
	}

	/// <summary>
	/// Each score becomes "score|P&lt;n&gt;", numbered from 1; for example Lines(1200, 1100) gives
	/// "1200|P1\n1100|P2".
	/// </summary>
	static string Lines(params int[] scores) { return string.Join("\n", scores.Select((s, i) => s + "|P" + (i + 1))); }

	[Fact]
	public void Charts_PlayersHighScoreIsRankedIn_RankBackSlidesThemOut()
	{
		// The score 750 falls between P5 (800) and P6 (700), so the player ranks 6th and the
		// window shows ranks 2 to 6, with the player last.
		SelectionScreen(Lines(1200, 1100, 1000, 900, 800, 700, 600, 500, 400, 300, 200, 100), 750);

		NamePanel_Listener[] rows = OpenCharts();

		Assert.Equal(new[] { "2. 1100 P2", "3. 1000 P3", "4. 900 P4", "5. 800 P5", "6. 750 Ace *" }, rows.Select(Row));
		Assert.Empty(Host.exceptions);

		Host.Click(GameObject.Find(Res + "Charts(Clone)/RankBack"));
		// 0.85 s covers the button's fade and then the half-second slide to the target point.
		Host.StepSeconds(0.85f);   // the button's fade, then the half-second slide
		Assert.Equal(new Vector3(2, 0, 0), GameObject.Find(Res + "Charts(Clone)/ChartList").transform.position);
		Host.StepSeconds(2f);

		// Two more seconds let the charts prefab destroy itself and clear the pending menu click.
		Assert.Null(GameObject.Find(Res + "Charts(Clone)"));
		Assert.Null(MenuClick.mClick);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Charts_TiedScoreRanksBelow_NoHighScoreIsNotListedAndShowsTheTop()
	{
		// 700 ties P6; the player is placed below the tie, at 7th.
		SelectionScreen(Lines(1200, 1100, 1000, 900, 800, 700, 600, 500, 400), 700);
		Assert.Equal(new[] { "3. 1000 P3", "4. 900 P4", "5. 800 P5", "6. 700 P6", "7. 700 Ace *" }, OpenCharts().Select(Row));

		Host.Reset();
		// PlayerPrefs survive Reset, so the HighScore from the first half is deleted before the
		// second build.
		PlayerPrefs.DeleteAll();
		SelectionScreen(Lines(1200, 1100, 1000, 900, 800, 700, 600, 500, 400), -1);
		// With no high score, the player's row is hidden and the window starts at rank 1.
		Assert.Equal(new[] { "-", "1. 1200 P1", "2. 1100 P2", "3. 1000 P3", "4. 900 P4" }, OpenCharts().Select(Row));
		Assert.Empty(Host.exceptions);
	}

	// ---- Name card ----

	NameCard_Panel NameCard(out UIInput input, out GameObject card)
	{
		Add<fadeManager>("FadeManager");
		Characters("Ace", "Blade");
		UIInput field = Add<UIInput>("NameInput");
		GameObject button = FadeButton("NameCard");
		NameCard_Panel panel = Built<NameCard_Panel>("NameCardPanel", p =>
		{
			p.name_Input = field; p.uif_NameCard = button.GetComponent<UIFadeManager>();
			// The blank middle line in the word list must not make every name count as sensitive,
			// since "Ace" and other names still pass.
			p.smartWordAsset = Text("SmartWords", "badword\n\nfool");
		});
		Host.Step();
		input = field; card = button;
		return panel;
	}

	[Fact]
	public void NameCard_TypedNameIsSavedForTheCharacterAndReadBackAfterRestart()
	{
		// Character 1 is "Blade", so the new name must replace only that title.
		itemManager.characterId = 1;
		UIInput input; GameObject card;
		NameCard(out input, out card);

		Host.Click(card);
		// The trailing newline submits the field.
		input.gameObject.SendMessage("OnInput", "小 龙\n");

		Assert.Equal("小 龙", StaticData.instance.getCharacterTitle(1));
		Assert.Equal("Ace", StaticData.instance.getCharacterTitle(0));
		// The name is stored URL-escaped under a per-character key.
		Assert.Equal(WWW.EscapeURL("小 龙"), PlayerPrefs.GetString("CharacterName1"));
		Assert.Empty(Host.exceptions);

		// Rebuilding StaticData after Reset reads the title back from PlayerPrefs.
		Host.Reset();
		Characters("Ace", "Blade");
		Assert.Equal("小 龙", StaticData.instance.getCharacterTitle(1));
	}

	[Fact]
	public void NameCard_EmptyOrSensitiveNameIsRefusedWithAToast()
	{
		itemManager.characterId = 0;
		UIInput input; GameObject card;
		NameCard(out input, out card);

		// The card was not clicked, so the field is not selected and this typing must leave no
		// saved name.
		input.gameObject.SendMessage("OnInput", "Zed\n");    // not selected: the field takes no typing
		Assert.False(PlayerPrefs.HasKey("CharacterName0"));

		Host.Click(card);
		// Submitting an empty field is refused, and the field goes back to the current title.
		input.gameObject.SendMessage("OnInput", "\n");
		Assert.Equal("Ace", input.text);
		// A second pause lets the card's fade end; as in the mail test, a click while it fades is
		// ignored.
		Host.StepSeconds(1f);
		Host.Click(card);
		// Three backspaces erase "Ace" before the new text is typed.
		input.gameObject.SendMessage("OnInput", "\b\b\ba fool\n");
		Host.StepSeconds(1f);
		Host.Click(card);
		// "bad" is only part of the listed "badword", yet it is refused too, so the check goes
		// beyond whole-word matches.
		input.gameObject.SendMessage("OnInput", "\b\b\bbad\n");   // part of a listed word

		// One toast for the empty name, then one for each of the two sensitive names.
		Assert.Equal(new[] { "名称不可为空", "您输入的名称包含敏感词汇，请重新输入", "您输入的名称包含敏感词汇，请重新输入" }, JavaLog.toasts);
		Assert.False(PlayerPrefs.HasKey("CharacterName0"));
		Assert.Equal("Ace", StaticData.instance.getCharacterTitle(0));
		Assert.Empty(Host.exceptions);
	}

	// ---- Language ----

	UIPopupList Languages()
	{
		// The assets' names become the popup's items, in array order.
		Built<Localization>("Localization", l => l.languages = new[] { Text("English", "Start = Start"), Text("Chinese", "Start = 开始") });
		UIPopupList list = Make("LanguagePopup", typeof(LanguageSelection)).GetComponent<UIPopupList>();
		Host.Step();
		return list;
	}

	[Fact]
	public void Language_ChosenLanguageBecomesCurrent()
	{
		UIPopupList list = Languages();
		Assert.Equal(new[] { "English", "Chinese" }, list.items);
		Assert.Equal("English", list.selection);

		// Setting the selection alone must switch the language, translate "Start" and save the
		// choice.
		list.selection = "Chinese";

		Assert.Equal("Chinese", Localization.instance.currentLanguage);
		Assert.Equal("开始", Localization.instance.Get("Start"));
		Assert.Equal("Chinese", PlayerPrefs.GetString("Language"));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Language_AfterARestartTheListShowsTheSavedLanguageNotTheFirst()
	{
		Languages().selection = "Chinese";

		// After Reset, the saved "Language" value wins over the first item.
		Host.Reset();
		UIPopupList list = Languages();
		Assert.Equal("Chinese", list.selection);
		Assert.Empty(Host.exceptions);
	}

	// ---- Sound settings ----

	// A UI camera of one unit per pixel centred on the screen, with the two volume bars 120 wide.
	SlideControl SoundPanel(out UISprite music, out UISprite effects)
	{
		Add<AudioManager>("AudioManager");
		UISprite bar1 = Make("Volume01", typeof(UISprite), typeof(BoxCollider)).GetComponent<UISprite>();
		UISprite bar2 = Make("Volume02", typeof(UISprite), typeof(BoxCollider)).GetComponent<UISprite>();
		bar1.transform.position = new Vector3(0, 100, 0); bar2.transform.position = new Vector3(0, -100, 0);
		// Both bars are 120 wide and centred at x = 0, so each spans x from -60 to 60 in world
		// units.
		bar1.GetComponent<BoxCollider>().size = bar2.GetComponent<BoxCollider>().size = new Vector3(120, 20, 1);
		SlideControl slide = Built<SlideControl>("SoundCamera", s =>
		{
			Camera cam = s.gameObject.AddComponent<Camera>();
			// Half the screen height as orthographic size gives one world unit per pixel, with the
			// screen centre at world (0, 0).
			cam.orthographic = true; cam.orthographicSize = Screen.height / 2f;
			s.Volme_02 = bar1; s.Volme_02_2 = bar2;
		});
		Host.Step();
		music = bar1; effects = bar2;
		return slide;
	}

	/// <summary>
	/// The first AudioSource on the manager is the one whose volume the music bar sets.
	/// </summary>
	static float MusicVolume() { return AudioManager.instance.GetComponents<AudioSource>()[0].volume; }

	[Fact]
	public void SoundSettings_DraggedVolumeIsSavedAndApplied()
	{
		UISprite music, effects;
		SoundPanel(out music, out effects);

		// Taking (320, 568) as the screen centre, x = -30 lies (-30 + 60) / 120 = 0.25 along the
		// music bar at y = 100.
		Host.SetMouse(new Vector3(320 - 30, 568 + 100, 0), true); Host.Step();   // a quarter along the music bar
		// x = +30 gives (30 + 60) / 120 = 0.75; y moves by 2 but stays inside the 20-high
		// collider.
		Host.SetMouse(new Vector3(320 + 30, 568 + 102, 0), true); Host.Step();   // dragged on to three quarters
		Host.SetMouse(new Vector3(320 + 30, 568 + 102, 0), false); Host.Step();

		Assert.Equal(0.75f, PlayerPrefs.GetFloat("SetMusic01"), 3);
		Assert.Equal(0.75f, music.fillAmount, 3);
		Assert.Equal(0.75f, MusicVolume(), 3);
		// Only the bar that was dragged is saved.
		Assert.False(PlayerPrefs.HasKey("SetMusic02"));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void SoundSettings_StartShowsSavedOrDefault_PressOffTheBarsChangesNothing()
	{
		UISprite music, effects;
		SoundPanel(out music, out effects);
		// Without saved values the music bar starts full and the effects bar at half.
		Assert.Equal(1f, music.fillAmount); Assert.Equal(0.5f, effects.fillAmount);

		// x = -48 is (−48 + 60) / 120 = 0.1 along the effects bar at y = -100.
		Host.SetMouse(new Vector3(320 - 60 + 12, 568 - 100, 0), true); Host.Step();   // effects bar at 0.1
		// Moving beside both bars while still pressed must not change either value.
		Host.SetMouse(new Vector3(320 + 100, 568, 0), true); Host.Step();              // beside both bars
		Host.SetMouse(new Vector3(320 + 100, 568, 0), false); Host.Step();
		Assert.Equal(0.1f, PlayerPrefs.GetFloat("SetMusic02"), 3);
		Assert.False(PlayerPrefs.HasKey("SetMusic01"));

		Host.Reset();
		SoundPanel(out music, out effects);
		// After Reset the effects bar starts at the saved 0.1 while music keeps its default.
		Assert.Equal(0.1f, effects.fillAmount, 3);
		Assert.Equal(1f, music.fillAmount);
	}

	// ---- Share ----

	// The results screen after a run: the runner still stands, the Score menu shows, SHARE_NEW can open.
	GameObject ResultsScreen()
	{
		PlayerPrefs.SetInt("FP", 1);
		foreach (Type t in new[] { typeof(GameManager), typeof(DataManager), typeof(MissionManager), typeof(AudioManager), typeof(fadeManager),
			typeof(PlayingCameraAdjust), typeof(MenuLoader), typeof(NGUIDelloc), typeof(SHMRangeMent), typeof(GameTime_Listener) })
			Make(t.Name, t);
		// An empty info list lets the game-over listener start without textures.
		GameTime_Listener.instance.gotInfos = new gameOverTexInfo[0];
		Camera main = Make("MainCamera", typeof(Camera)).GetComponent<Camera>();
		main.tag = "MainCamera"; main.backgroundColor = Color.red;
		// The runner object carries the controller and helper that the results screen expects to
		// find, plus a wing point and mesh.
		Built<BodyPartTransforms>("Runner", b => { b.gameObject.AddComponent<PlayerController>(); b.gameObject.AddComponent<PlayerControllerHelper>(); b.WingPoint = Make("Wing").transform; b.wing = Make("WingMesh"); });

		GameObject sword = Host.NewPrefab("Sword"); Child(sword, "Blade", typeof(MeshFilter));
		GameObject hero = Host.NewPrefab("Hero"); hero.AddComponent<PlayerAnimation>();
		// The hero holds a sword prefab at its hand, so the share preview can show the character
		// armed.
		weaponTaker wt = hero.AddComponent<weaponTaker>(); wt.weaponPref = sword; wt.handTransform = Child(hero, "Hand").transform;
		Built<StaticData>("StaticData", s => { s.characterPrefab = new[] { hero }; s.characterTitle = new[] { "Ace" }; });

		UiPrefab("Mask");
		GameObject score = UiPrefab("Score");
		TotalScore ts = score.AddComponent<TotalScore>();
		ts.AgainBtn = Child(score, "Again"); ts.MenuBtn = Child(score, "Menu");
		ts.ShareBtn = Child(score, "Share", typeof(UISprite), typeof(UIFadeManager));
		ts.GameOverTexture = On<UISprite>(score, "GameOverTexture");

		GameObject share = UiPrefab("SHARE_NEW");
		GameObject ui = Child(share, "ShareUI");
		ShareUIListener sl = ui.AddComponent<ShareUIListener>();
		sl.scoreLabel = On<UILabel>(ui, "Score"); sl.killCountLabel = On<UILabel>(ui, "Kills");
		sl.lightSprite = On<UISprite>(ui, "Light"); sl.logoSprite = Child(ui, "Logo", typeof(UISprite), typeof(multyTransformConfig)).GetComponent<UISprite>();
		sl.shareSuccessSprite = On<UISprite>(ui, "ShareOK");
		sl.btnCancel = Child(ui, "Cancel", typeof(UISprite), typeof(UIFadeManager));
		sl.pfIn = Child(share, "SharePanel", typeof(multyTransformConfig), typeof(PanelFadeIn)).GetComponent<PanelFadeIn>();
		sl.cPreview = On<CharacterPreview>(share, "Stage");
		sl.cPreview.previewPoint = Child(sl.cPreview.gameObject, "PreviewPoint").transform;
		SectionCaptureListener cap = On<SectionCaptureListener>(share, "Capture");
		cap.viewCamera = On<Camera>(share, "ShareCamera");
		cap.viewCamera.orthographic = true; cap.viewCamera.orthographicSize = 1;
		(cap.leftTop = Child(share, "CaptureLeftTop").transform).position = new Vector3(-0.2f, 0.2f, 0);
		(cap.rightBottom = Child(share, "CaptureRightBottom").transform).position = new Vector3(0.2f, -0.2f, 0);
		// The share panel slides up from the origin to (0, 3, 0).
		StatePoints("SharePanel", Vector3.zero, new Vector3(0, 3, 0));

		Built<startGameMenuManager>("MenuRoot", m => { m.gameObject.AddComponent<UIPanel>(); m.hidePanels = new UIPanel[0]; });
		Host.Step();
		// linkMenu picks the Score menu that transitionInAll then brings in.
		startGameMenuManager.instance.linkMenu = "Score";
		startGameMenuManager.instance.transitionInAll();
		Host.Step();
		// The Share button is found inside the Score clone under the name it was built with.
		return GameObject.Find(Res + "Score(Clone)/Share");
	}

	static string CaptureFile() { return PlayingCameraAdjust.getMyCameraAdjust().fileName("Capture"); }

	[Fact]
	public void Share_ResultIsCapturedAndSharedToWeChat_ThenTheScoreMenuReturns()
	{
		GameObject shareBtn = ResultsScreen();
		// Deleting any earlier capture ensures the file read below was written by this click.
		if (File.Exists(CaptureFile())) File.Delete(CaptureFile());

		Host.Click(shareBtn);
		Host.StepSeconds(3f);

		byte[] png = File.ReadAllBytes(CaptureFile());
		// The file must start with these four bytes.
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
		// The share call carries an empty first argument, a link and the capture's path.
		Assert.Contains(JavaLog.calls, c => c.StartsWith("net.SOLTARIX.mm.WXShareActivity.Share(, http://www.game-store.example/game/gamedetail/5036944.htm, " + CaptureFile() + ","));
		Assert.Equal(new[] { "分享成功" }, JavaLog.toasts);
		// Three more seconds let the share panel close and the Score menu return.
		Host.StepSeconds(3f);
		Assert.NotNull(GameObject.Find(Res + "Score(Clone)"));
		Assert.Null(GameObject.Find(Res + "SHARE_NEW(Clone)"));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Share_OnTheDesktopPlayerTheCaptureIsSavedButNotSent()
	{
		// The platform is set before the screen is built, so every component sees the desktop
		// player from the start.
		Host.SetPlatform(RuntimePlatform.WindowsPlayer);
		GameObject shareBtn = ResultsScreen();
		if (File.Exists(CaptureFile())) File.Delete(CaptureFile());

		Host.Click(shareBtn);
		Host.StepSeconds(3f);

		Assert.True(File.Exists(CaptureFile()));
		// On this platform nothing is handed to the Java side, although the capture is still
		// written.
		Assert.DoesNotContain(JavaLog.calls, c => c.Contains("WXShareActivity"));
		Assert.NotNull(GameObject.Find(Res + "Score(Clone)"));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void UmengShare_WeChatGetsItsKeys_TheCaptureGoesOut_TheCallbackAnswers()
	{
		Add<PlayingCameraAdjust>("CameraAdjust");
		int answered = 0;
		// Only answers with code 200 are counted.
		UMuengShare.umShareInstance.callback = (p, code, msg) => { if (code == 200) answered++; };

		// The WEIXIN share sets the app key and the app id and secret, then opens a share panel
		// with the capture's path.
		UMuengShare.umShareInstance.Share("app-key", Platform.WEIXIN, "wx-id", "wx-secret", "Look");
		// The other platform takes a target URL and shares directly; its log shows no id and
		// secret call.
		UMuengShare.umShareInstance.Share("app-key", Platform.SINA, "wx-id", "wx-secret", "http://x.example", "Look");

		Assert.Equal(new[] {
			"Social.SetAppKey(app-key)", "Social.SetWechatAppIdAndSecret(wx-id, wx-secret)", "Social.OpenShareWithImagePath([WEIXIN], Look, " + CaptureFile() + ")",
			"Social.SetAppKey(app-key)", "Social.SetTargetUrl(http://x.example)", "Social.DirectShare(SINA, Look, " + CaptureFile() + ")" }, Umeng.UmengLog.sent);
		// Both shares answer through the callback with code 200.
		Assert.Equal(2, answered);
		Assert.Empty(Host.exceptions);
	}

	// ---- Mail, more games, exit dialog ----

	[Fact]
	public void Mail_ClickOpensTheMailScreenOnce()
	{
		Add<fadeManager>("FadeManager");
		GameObject mail = FadeButton("MailButton", typeof(mailSendListener));
		Host.Step();

		Host.Click(mail);
		Host.Step();
		// The button is still fading after one step, so only one mail request is logged.
		Host.Click(mail);   // still fading: ignored

		Assert.Equal(new[] { "support@mail.example" }, JavaLog.mails);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void MoreGames_ReachesTheUCWallEvenAfterAWeChatShare()
	{
		Add<fadeManager>("FadeManager");
		GameObject more = FadeButton("MoreGames", typeof(MoreGameListener));
		Host.Step();
		// A prior id and secret setup must not stop the more-games call.
		WXAndroid.Instance.setWXAppidAndSecret("wx-id", "wx-secret");

		Host.Click(more);

		Assert.Contains(JavaLog.calls, c => c.StartsWith("net.SOLTARIX.iuc.UnityEntry.MoreGame("));
		Assert.Empty(Host.exceptions);
	}

	void ExitScene()
	{
		Add<GameManager>("GameManager");
		Add<GAMEHUNGLISTENER>("GameHung");
		Add<ValidDatas>("ValidDatas");
		Host.Step();
	}

	[Fact]
	public void Exit_EscapeAsksAndTheYesAnswerQuits()
	{
		ExitScene();

		PressEscape();

		// JavaLog confirms the exit by default, so the dialog's yes leads to a quit request.
		Assert.Contains(JavaLog.calls, c => c.Contains("MainActivity.ExitWithCallBack("));
		Assert.True(Host.quitRequested);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Exit_NoAnswerStays_InARunTheNextEscapeWaitsForTheCountdown()
	{
		// The dialog now answers no, so nothing quits.
		JavaLog.userConfirmsExit = false;
		ExitScene();
		PressEscape();
		PressEscape();
		// Out of a run, each Escape opens the dialog again.
		Assert.Equal(2, JavaLog.calls.Count(c => c.Contains("ExitWithCallBack")));

		// Starting a run changes how Escape is handled.
		GameManager.instance.startGame(false);
		PressEscape();
		PressEscape();
		// In the run, the first Escape asks once and stops play; the second, within the countdown,
		// asks nothing.
		Assert.Equal(3, JavaLog.calls.Count(c => c.Contains("ExitWithCallBack")));
		Assert.False(ValidDatas.instance.IsGamePlaying);
		Assert.False(Host.quitRequested);
		Assert.Empty(Host.exceptions);
	}
}
