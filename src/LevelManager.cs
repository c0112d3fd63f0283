/*
 * Runs one level scene. On start it plays the stage music and builds the tilemap for the saved
 * checkpoint, then after one second spawns the chosen character at the saved checkpoint position
 * and points the camera at it. Victory and Lose share the stageCleared flag, so whichever is
 * called first wins and the other does nothing. Pause-menu buttons freeze time by setting
 * Time.timeScale to 0 and restore it to 1 while toggling the background and menu animators.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : MonoBehaviour {

	[Header("Level")]
	public GameObject[] playerPrefab;
	public GameObject player;

	[Header("Manager")]
	public SoundManager soundManager;
	public CameraController cameraController;
	public TilemapManager tilemapManager;

	[Header("UI")]
	public GameObject bg;
	public Animator animWinUI;
	public Animator animLoseUI;
	public Animator animMenu;
	public Animator animControl;
	public Animator animTips;
	public Animator animCharacterSelect;

	/// <summary>
	/// Set by whichever of Victory or Lose runs first and never cleared here, so each scene load
	/// has at most one result.
	/// </summary>
	bool stageCleared;

	// initial setup
	void Start() {
		InitLevel();
	}

	void InitLevel() {
		soundManager.PlayBGM(TempData.GetStageBGM());

		int index = TempData.GetCheckPointID();

		// The checkpoint ID picks the tilemap, which is always placed at the origin.
		SetupTilemap(index, Vector2.zero);

		StartCoroutine(InitLevel2(1f));
	}

	IEnumerator InitLevel2(float delay) {
		yield return new WaitForSeconds(delay);	// wait for Start() from TilemapManager
		float x = TempData.GetCheckPointX();
		float y = TempData.GetCheckPointY();
		Vector2 respawnPoint = new Vector2(x, y);

		MakePlayer(respawnPoint);
		cameraController.FindHero();
	}

	// spawn player
	public void MakePlayer(Vector2 respawnPoint) {
		if (playerPrefab != null) {
			int index = TempData.GetCharacterID();
			// The saved character ID is used directly as the prefab index, so the array order must
			// match the IDs TempData stores.
			player = Instantiate(playerPrefab[index], respawnPoint, playerPrefab[index].transform.rotation);
		}
	}

	// spawn tilemap
	public void SetupTilemap(int ID, Vector2 position) {
		tilemapManager.SetupTilemap(ID, position);
		// Camera triggers are refreshed after every tilemap change, both setup and uninstall.
		cameraController.UpdateCameraTrigger();
	}

	public void UninstallTilemap() {
		tilemapManager.UninstallTilemap();
		cameraController.UpdateCameraTrigger();
	}

	public void TipsAction() {
		animTips.SetTrigger("Action");
	}

	public void Victory() {
		if ( stageCleared) return;	// prevent "Victory" and "Lose" from activating at the same time.
		stageCleared = true;

		// Keeps the player from being hurt during the two-second wait before the win screen.
		player.GetComponent<Unit>().alwaysInvulnerable = true;
		player.GetComponent<Unit>().InvulnerableTrue();
		StartCoroutine(Victory2(2f));
	}

	IEnumerator Victory2(float delay) {
		yield return new WaitForSeconds(delay);

		// player animation
		player.GetComponent<PlayerControl>().ControlFlase();
		player.GetComponent<Animator>().SetTrigger("Victory");

		// Other
		soundManager.StopBGM();
		soundManager.PlayBGM("stageClear");
		animControl.SetTrigger("off");
		BgActive(true);
		animWinUI.SetTrigger("on");
	}

	public void Lose() {
		if ( stageCleared) return;
		stageCleared = true;
		
		soundManager.StopBGM();
		soundManager.PlayBGM("lose");
		animControl.SetTrigger("off");
		BgActive(true);
		animLoseUI.SetTrigger("on");
	}

	// time freeze
	public void SetTimeScale(int i) {
		// Zero also halts WaitForSeconds coroutines, since they count scaled time.
		Time.timeScale = i;
	}

	// BTN function
	#region whatever
	public void BtnMenu() {
		soundManager.PlaySystemSE("menu");
		SwitchTheUI(true);
	}

	public void BtnResume() {
		soundManager.PlaySystemSE("ok");
		SwitchTheUI(false);
	}

	public void BtnCharacter() {
		soundManager.PlaySystemSE("menu");
		animMenu.SetTrigger("off");
		animCharacterSelect.SetTrigger("on");
	}

	public void BtnBack() {
		soundManager.PlaySystemSE("menu");
		animMenu.SetTrigger("on");
		animCharacterSelect.SetTrigger("off");
	}

	public void BtnRestart() {
		soundManager.PlaySystemSE("ok");
		SwitchTheUI(false);
		// Unpausing first matters because Time.timeScale carries over into the newly loaded scene.
		LoadScene.LoadCurrentScene();
	}

	public void BtnMainMenu() {
		soundManager.PlaySystemSE("ok");
		SwitchTheUI(false);
		LoadScene.Named("StageSelect");
	}

	/// <summary>
	/// On opens the menu with time frozen and the control UI hidden; off reverses each step.
	/// </summary>
	void SwitchTheUI(bool on) {
		if (on) {
			SetTimeScale(0);
			int maxUIRow = 5;
			for (int i=0; i<maxUIRow; i++) {
				animControl.SetTrigger("off");
			}
		}
		else {
			SetTimeScale(1);
			int maxUIRow = 5;
			for (int i=0; i<maxUIRow; i++) {
				animControl.SetTrigger("on");
			}
		}

		if (on) {
			BgActive(true);
			animMenu.SetTrigger("on");
		}
		else {
			BgActive(false);
			animMenu.SetTrigger("off");
		}
	}

	void BgActive(bool b) {
		bg.SetActive(b);
	}
	#endregion
}
