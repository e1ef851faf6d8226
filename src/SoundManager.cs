/*
 * Plays sound effects on one AudioSource and keeps its object across scene loads. PlayJumpSound
 * draws 1, 2 or 3 from the integer Random.Range, which excludes 4, to pick a jump clip with equal
 * chance.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	public AudioClip mFallDeathSound;
	public AudioClip mObstacleDeathSound;
	public AudioClip JumpSound1;
	public AudioClip JumpSound2;
	public AudioClip JumpSound3;
	public AudioSource mAudio;
	public AudioClip mButtonSound;
	public AudioClip mScoreSound;
	public AudioClip mCoinPickSound;
	public AudioClip mClaimReward;
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad (gameObject);
	}
	
	public void PlaySoundOnce(AudioClip clip){
		mAudio.PlayOneShot (clip);
	}

	public void PlayJumpSound(){
		int randomValue = Random.Range (1, 4);
		if (randomValue == 1) {
			mAudio.PlayOneShot (JumpSound1);
		} 
		else if (randomValue == 2) {
			mAudio.PlayOneShot (JumpSound2);
		} else {
			mAudio.PlayOneShot (JumpSound3);
		}
	}
}
