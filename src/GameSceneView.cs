/*
 * Runs the game screen's UI. Awake wires the settings, sound, vibration and hidden debug controls,
 * and subscribes to the DrawController's start, end and ink events. It also loads the saved sound,
 * vibration and level values from PlayerService. Prepare and Reset set per-level state (paper,
 * particles, tutorial, ink, labels), and Unfreeze passes on to the current LevelConfigurator.
 * Drawing closes the settings panel and first pauses, then removes, any tutorial animation.
 */
using System;
using DG.Tweening;
using Sirenix.OdinInspector;
using MoreMountains.NiceVibrations;
using net.dorrino.jollyjellies;
using net.dorrino.scenehandler;
using net.dorrino.utils;
using Sirenix.Utilities;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Util;
using Extensions;
using Touch = net.dorrino.utils.Touch;

public class GameSceneView : ASceneView<GameSceneView, GameSceneController>
{
	public Canvas UI;

	public Button HomeButton;

	public Button ReloadButton;

	public Button PrevButton;

	public Button NextButton;

	public Button SettingsButton;

	public Button SoundButton;

	public Button VibrationButton;

	public GameObject LevelWon;

	public GameObject LevelLost;

	public TextMeshProUGUI LevelLabel;

	public Color ButtonColor;

	public DrawController DrawController;

	public ParticleController ParticleController;

	public InkController InkController;

	public SoundController SoundController;

	public SpriteRenderer PaperSprite;
	public Sprite[] PaperTextures;

	public FpsDisplay FpsDisplay;

	public bool LevelLoaded;

	public string CurrentLevelName;

	public LevelConfigurator CurrentLevelConfigurator;

	private bool _toggleValue;

	public int LevelNum;

	private int _debugClickCounter;

	private bool _mustResetDebugCounter;

	private bool _settingsToggle;

	private bool _soundActive;

	/// <summary>
	/// Static so the static Vibrate, which LevelConfigurator also calls, can read it; Awake loads
	/// it from PlayerData and the vibration button toggles it.
	/// </summary>
	private static bool _vibrationActive;

	private bool _cheatActive;

	public Option<TutorialAnimation> TutorialAnimation = Option<TutorialAnimation>.None;

	#region Interactable StateStuffTM
	protected override void Awake() {
		FpsDisplay.Activate(false);
		DebugDisplay.Get.Activate(false);
		Touch.Get.HandlePointerDown += CheckForDebugMenu;

		SettingsButton.onClick.AddListener(ToggleSettings);
		SoundButton.onClick.AddListener(SoundButtonPressed);
		VibrationButton.onClick.AddListener(VibrationButtonPressed);
		// Cheat navigation stays hidden until the debug tap sequence, and sound and vibration
		// buttons stay hidden until the settings button is pressed.
		NextButton.SetActive(false);
		PrevButton.SetActive(false);
		SoundButton.SetActive(false);
		VibrationButton.SetActive(false);

		DrawController.DrawStartAction += DrawStart;
		DrawController.DrawEndAction += DrawEnd;
		DrawController.InkUpdateAction += UpdateInk;

		_soundActive = PlayerService.Get.PlayerData.SoundActive;
		SetSound();

		_vibrationActive = PlayerService.Get.PlayerData.VibrationActive;
		SetVibration();

		LevelNum = PlayerService.Get.PlayerData.CurrentLevel;

		base.Awake();
	}

	private void SetupPaper() {
		// Cycles textures by level: with 3 textures, level 7 uses index 1.
		int idx = LevelNum % PaperTextures.Length;
		PaperSprite.sprite = PaperTextures[idx];
		PaperSprite.drawMode = SpriteDrawMode.Tiled;
		PaperSprite.tileMode = SpriteTileMode.Continuous;
		// Scale 2 with a size of half the world-screen dimensions makes the tiled sprite span
		// WorldScreen.Width by WorldScreen.Height.
		PaperSprite.transform.localScale = Vector3.one*2;

		PaperSprite.size = new Vector2(WorldScreen.Width/2f, WorldScreen.Height/2f);
	}

	private void DrawStart() {
		if (_settingsToggle) {
			ToggleSettings();
		}

		TutorialAnimation.Match(
			Some: (anim) => {
				anim.StopAnimation();
			},
			 None: null
		);
	}
	private void DrawEnd() {
		TutorialAnimation.Match(
			Some: (anim) => {
				Destroy(anim.gameObject);
				TutorialAnimation = Option<TutorialAnimation>.None; 
			},
			None: null
		);
	}

	private void ToggleSettings() {
		_settingsToggle = !_settingsToggle;
		SoundButton.SetActive(_settingsToggle);
		VibrationButton.SetActive(_settingsToggle);
	}
	
	private void SoundButtonPressed() {
		_soundActive = !_soundActive;
		PlayerService.Get.PlayerData.SoundActive = _soundActive;
		SetSound();
	}

	private void SetSound() {
		foreach (var source in SoundController.GetComponentsInChildren<AudioSource>()) {
			source.mute = !_soundActive;
		}

		var brightness = _soundActive ? 1f : 0.5f;
		SoundButton.GetComponent<Image>().color = new Color(ButtonColor.r, ButtonColor.g, ButtonColor.b, brightness);
	}

	private void VibrationButtonPressed() {
		_vibrationActive = !_vibrationActive;
		PlayerService.Get.PlayerData.VibrationActive = _vibrationActive;
		// Only turning vibration on gives a test pulse, and Vibrate fires because the flag is
		// already true.
		if (_vibrationActive) {
			Vibrate(HapticTypes.LightImpact);
		}
		SetVibration();
	}

	private void SetVibration() {
		var brightness = _vibrationActive ? 1f : 0.5f;
		VibrationButton.GetComponent<Image>().color = new Color(ButtonColor.r, ButtonColor.g, ButtonColor.b, brightness);
	}
	
	public static void Vibrate(HapticTypes hapticType = HapticTypes.LightImpact) {
		if (_vibrationActive) {
			// Falls back to a plain vibration on devices without haptic support.
			if (MMVibrationManager.HapticsSupported()){
				MMVibrationManager.Haptic(hapticType);
			} else {
				MMVibrationManager.Vibrate();
			}
		} 
		
	}
	
	/// <summary>
	/// Five taps within an 80 pixel square in the top-right corner toggle the cheat buttons, FPS
	/// and debug displays. Screen y starts at the bottom, so the top is point.y &gt; Screen.height - 80.
	/// </summary>
	private void CheckForDebugMenu(Vector2 point) {
		if (point.x > Screen.width - 80 && point.y > Screen.height - 80) {
			_debugClickCounter += 1;
		}

		// Taps outside the corner do not count but still start the reset timer, so the five corner
		// taps must land before the running 3-second timer zeroes the counter.
		if (_debugClickCounter == 5) {
			_debugClickCounter = 0;
			_cheatActive = !_cheatActive;
			PrevButton.SetActive(_cheatActive);
			NextButton.SetActive(_cheatActive);
			FpsDisplay.Activate(_cheatActive);
			DebugDisplay.Get.Activate(_cheatActive);
		} else {
			ResetDebugCounter();
		}
	}

	private async void ResetDebugCounter() {
		// Only one timer runs at a time; later taps do not extend it, so the counter clears 3
		// seconds after the tap that started it.
		if (_mustResetDebugCounter) return;
		_mustResetDebugCounter = true;
		
		await new WaitForSecondsRealtime(3f);
		
		_debugClickCounter = 0;
		_mustResetDebugCounter = false;
	}

	private void UpdateInk(float f) {
		InkController.SetProgress(f);
	}
	
	#endregion
	public void Prepare() {
		ParticleController.CheckForShapes();
		ParticleController.Reset();

		TutorialAnimation = Option.Create<TutorialAnimation>(UnityEngine.Object.FindObjectOfType<TutorialAnimation>());
		
		SetupPaper();
	}
	
	public void Reset() {
		LevelWon.SetActive(false);
		LevelLost.SetActive(false);
		DrawController.Activate();
		DrawController.ResetAndClear();
		// DrawController counts ink in percent (0 to 100) while InkController.Reset stores a 0 to
		// 1 ratio; UpdateInk forwards the percent and SetProgress divides it by 100.
		DrawController.Ink = 100f;
		DrawController.TouchedOnce = false;
		InkController.Reset();
		
		// LevelNum is zero-based, so level 0 is shown as Level 1.
		LevelLabel.SetText($"Level {LevelNum + 1}");
		ReloadButton.interactable = true;
		// Clears the tutorial found by Prepare, so Prepare must run after Reset for drawing to
		// pause and remove a tutorial.
		TutorialAnimation = Option<TutorialAnimation>.None;
	}
	public void Unfreeze() {
		// Needs CurrentLevelConfigurator assigned; that call does nothing if its physics are not
		// frozen.
		CurrentLevelConfigurator.UnfreezePhysicObjects();
	}
	
}
