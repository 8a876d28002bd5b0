using UnityEngine;

/// <summary>
/// Plays the game's voice clips by name through the AudioSource on _VoiceOver, when voice over is on.
/// </summary>
[System.Serializable]
public class voiceOvers : MonoBehaviour {
	public AudioClip commencing;
	public AudioClip promoted;
	public AudioClip danger;
	public AudioClip gameover;
	
	public void playVO(string vo) {
		if(!GameManager.opt_voiceover)
			return;
		if(vo == "commencing") audio.clip = commencing;
		else if(vo == "promoted") audio.clip = promoted;
		else if(vo == "danger") audio.clip = danger;
		else if(vo == "gameover") audio.clip = gameover;
		else return;
		audio.Play();
	}
	
	public void Main() {}
}
