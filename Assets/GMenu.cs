/*
 * Runs the in-game menu: pausing and resuming via Time.timeScale, showing the lose or win panel
 * with audio and an ad, reloading scenes, and adding money through ShopControll. Awake publishes
 * the component as the static Instance for other scripts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Delay;
using System.Collections.Generic;

public class GMenu : MonoBehaviour {
	public static GMenu Instance;
	public GameObject[] panel;
	public AudioSource buttonClick;
	public AudioClip click;

	public bool  pause;
	public GameObject pausePanel;

	Camera cam;

	void Awake()
	{
		Instance = this;
	}
	public void BClick()
	{
		buttonClick.PlayOneShot (click);
	}

	public void GoToMenu()
	{
		// Time.timeScale is reset to 1 before loading so the next scene doesn't start frozen after
		// a pause.
		Time.timeScale = 1;
		BClick ();
		Application.LoadLevel (0);
	}
	public void Pause()
	{
		pause = true;
		BClick ();
		Time.timeScale = 0;
		pausePanel.SetActive (true);
		AdsManager.Instance.Show("pause");
	}
	public void PauseOff()
	{
		BClick ();
		Time.timeScale = 1;
		pausePanel.SetActive (false);
		// pause stays true for 0.2 scaled seconds after resuming.
		StartCoroutine ("paus");
	}
	IEnumerator paus()
	{
		yield return new WaitForSeconds(0.2f);
		pause = false;
	}
	public void Replay()
	{
		Time.timeScale = 1;
		BClick ();
		Application.LoadLevel (1);
	}
	public void Lose()
	{
		AudioControll.Instance.LoseWin (0);
		// panel needs at least three entries: index 1 is shown on loss, index 2 on win.
		panel [1].SetActive (true);
		AdsManager.Instance.Show("lose");
	}
	public void Win()
	{
		AudioControll.Instance.LoseWin (1);
		panel [2].SetActive (true);
		AdsManager.Instance.Show("win");
	}

	public void GetMOney()
	{
		ShopControll.Instance.ChangeMoney (50000);
	}
	public void GetReward()
	{
		// The configured "reward1" value is cast to int, dropping any fraction.
		ShopControll.Instance.ChangeMoney( (int)DelayConfig.GetDelay ("reward1", false));
	}
	public void Cleare()
	{
		PlayerPrefs.DeleteAll ();
		Application.LoadLevel (1);
	}
}
