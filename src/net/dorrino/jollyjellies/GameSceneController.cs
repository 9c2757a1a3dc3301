using System;
using System.Linq;
using Extensions;
using Framework.Service;
using net.dorrino.scenehandler;
using UnityEngine;

namespace net.dorrino.jollyjellies {

	/// <summary>
	/// Joins the HUD buttons and the drawing to the level commands, and decides what a won or lost
	/// level does.
	/// </summary>
	public class GameSceneController : ASceneController<GameSceneController, GameSceneView> {
		/// <summary>
		/// Physics starts when the first stroke ends; the saved level is loaded last.
		/// </summary>
		public override void Init() {
			SceneView.HomeButton.onClick.AddListener(() => {
				CommandQueue.Add(new LoadSceneCommand<LevelSelectSceneController>()).Execute();
			});
			SceneView.ReloadButton.onClick.AddListener(() => LoadLevel(0));
			SceneView.PrevButton.onClick.AddListener(() => LoadLevel(-1));
			SceneView.NextButton.onClick.AddListener(() => LoadLevel(1));

			SceneView.DrawController.DrawEndAction += SceneView.Unfreeze;
			SceneView.DrawController.InkUpdateAction += ink => SceneView.SoundController.PlayRandomScribble();

			LoadLevel(0);
			base.Init();
		}

		private void LoadLevel(int offset) {
			CommandQueue.Add(new LoadLevelCommand(offset)).Execute();
		}

		/// <summary>
		/// Keeps the best ink of the level, saves the next level as the current one, and loads it
		/// after 2 seconds of real time.
		/// </summary>
		public async void WinLevel() {
			SceneView.LevelWon.SetActive(true);
			SceneView.DrawController.Activate(false);
			SceneView.ReloadButton.interactable = false;

			var ink = SceneView.InkController.Ink;
			var level = ProgressModel.Instance.LevelData.FirstOrDefault(l => l.Id == SceneView.CurrentLevelName);
			if (level == null) {
				ProgressModel.Instance.LevelData.Add(new LevelProgress { Id = SceneView.CurrentLevelName, Ink = ink });
			} else {
				level.Ink = Math.Max(level.Ink, ink);
			}

			var numScenes = LevelService.Get.All.Count;
			PlayerService.Get.PlayerData.CurrentLevel = SceneView.LevelNum < numScenes - 1 ? SceneView.LevelNum + 1 : 0;
			PlayerService.Get.Save();
			CommandQueue.Add(new TrackEventCommand("LevelWon", SceneView.LevelNum + 1)).Execute();

			await new WaitForSecondsRealtime(2f);
			LoadLevel(1);
		}

		/// <summary>
		/// The player goes on with Reload or Home.
		/// </summary>
		public void LoseLevel() {
			SceneView.LevelLost.SetActive(true);
			SceneView.DrawController.Activate(false);
			CommandQueue.Add(new TrackEventCommand("LevelLost", SceneView.LevelNum + 1)).Execute();
		}
	}
}
