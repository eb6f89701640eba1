/*
 * Plays sounds for the whole game. source[0] plays effect clips from soundClip and source[1] plays
 * clips from loseWin, so the two kinds can overlap. Each call swaps its source's clip and restarts
 * it.
 */
using UnityEngine;

public class AudioControll : MonoBehaviour {

	public  static AudioControll Instance;

	public AudioSource[] source;
	public AudioClip[] soundClip;
	public AudioClip[] loseWin;
    private bool play;

    private void Awake(){
		Instance = this;
	}

	public void SoundPlay(int i){
		source [0].clip = soundClip [i];
		source [0].Play ();
	}
	public void LoseWin(int i){
		source [1].clip = loseWin [i];
		source [1].Play ();
	}
}
