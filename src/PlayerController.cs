/*
 * Drives the hopping character. Each tap or arrow key moves a landing marker one diagonal step,
 * and Update animates the sprite along an arc to it, queuing further steps while a hop is in
 * flight. Trigger contacts add score on cubes and end the run on "Death", "Fall" or "Obstacle". A
 * death either offers a rewarded-video continue with a filling countdown or leads to ShowResult's
 * game-over screen. GoBackOnestep and SetUpAgainForRewrdedVideo undo the death state so play
 * resumes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
public class PlayerController : MonoBehaviour
{
	public static bool mDeathByFall = false;
	public Transform mGroundCheck;
	public GameManager mGameManager;
	public CubePathGenerator mCubeGenerator;
	public GameObject playerPos;
	public SmoothCamera2D mCamera;
	public GPGDemo playGames;
	public LayerMask mWhatIsGround;
	bool ground;
	float mGroundRadius = 0.01f;
	public int mScore;
	float mSpeedFactor = 0.1f;
	public bool death;
	public SoundManager soundManager;
	int lastjump;
	public EconomyStore economy;
	public int mPlayerStandingOnStep;
	public int counterGenerator;
	public bool secondTurn;
	int clickCounter;
	Rigidbody2D mRB2D;
	int count;
	private FacebookScript mFBScript;
	private float previosTime;
	private float curruntTime;
	private GameObject PreviousCube;

	/// <summary>
	/// Hops requested while one is still animating; Update takes them first-in first-out as each
	/// hop lands.
	/// </summary>
	public List<KittyPosition> kittyPositions;
	public bool jump =false;
	private Vector3 startPos;
	private Vector3 endPos;
	private float incrementor = 0;
	private float height = .21f;
	bool revive;
	float mtime;
	void Awake(){
		Input.multiTouchEnabled = false;

	}
	void Start () {
		soundManager = GameObject.Find ("SoundManager(Clone)").GetComponent<SoundManager> ();
		gameObject.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("Players/" + PlayerPrefs.GetInt ("PlayerID").ToString());
		mFBScript = GameObject.Find ("FB").GetComponent<FacebookScript> ();
		previosTime = 0;
		kittyPositions = new List<KittyPosition>();
	}
	void Update(){

		// A backlog speeds hops up: two or more waiting give 0.2 per frame, about five frames per
		// hop, and one gives 0.175. With none waiting, the value from SetAnimatorSpeed stands.
		if(kittyPositions.Count > 1)
		{
			mSpeedFactor = 0.2f;
		}
		else if(kittyPositions.Count == 1)
		{
			mSpeedFactor = 0.175f;
		}
	
		if(jump){
			incrementor += mSpeedFactor ;
			// The height switches from 0.28 to 0.21 at the midpoint, so the climb follows a taller
			// curve than the descent and the sprite drops 0.07 at the peak.
			if(incrementor<0.5){
				height = 0.28f;
			}else{
				height = .21f;
			}
			Vector3 position = Vector3.Lerp (startPos, endPos, incrementor);
			// Vector3.Lerp clamps to 1 and Clamp01 stops the sine at half a turn, so past 1 the
			// position sits on endPos apart from a tiny sin(π) remainder.
			position.y += height* Mathf.Sin(Mathf.Clamp01 (incrementor) * Mathf.PI);
			transform.position = position;
		}
		// Vector3 == compares within a small tolerance, which absorbs that remainder.
		if (transform.position==endPos) {
			if(kittyPositions.Count > 0)
			{
				startPos = kittyPositions[0].mStartPos;
				endPos = kittyPositions[0].mEndPos;
				kittyPositions.RemoveAt(0);
			}
			else
			{
				jump = false;
			}
			incrementor = 0;
		}
		// The left arrow calls JumpRight, which moves toward -x; the right arrow calls JumpLeft,
		// which moves toward +x.
		if (Input.GetKeyDown (KeyCode.LeftArrow)) {
                    JumpRight();
		}else if (Input.GetKeyDown (KeyCode.RightArrow)) {
                    JumpLeft();
		}

	}


	public void SetAnimatorSpeed()
	{
		if (PreviousCube != null) {
			PreviousCube.GetComponent<Animator> ().enabled = false;
			PreviousCube.transform.GetChild (3).gameObject.SetActive (false);
		}
		// Quick taps shorten hops. A gap under 0.2 s gives 0.02 divided by the gap, capped at 0.2:
		// 0.15 s gives about 0.133, and 0.05 s gives 0.4, capped to 0.2. A gap of 0.2 s or more
		// gives 0.1, so both branches meet at the boundary. A zero gap divides to infinity and is
		// capped too.
		float timeSinceLastJump = Time.time - previosTime;
		if(timeSinceLastJump < 0.2f)
		{
			mSpeedFactor = 0.02f / timeSinceLastJump;
			if(mSpeedFactor > 0.2)
				mSpeedFactor = 0.2f;
		}
		else
		{
			mSpeedFactor = 0.1f;
		}
		previosTime = Time.time;
	
	}
	public void JumpLeft(){
		if(death)
			return;

		SetAnimatorSpeed();
		// Only the first three hops raise the camera framing, by 0.05 each. The very first also
		// starts the cube fall and the per-second tap check.
		if (count < 3)
		{
			if (count == 0)
			{
				StartCoroutine(mCubeGenerator.CubeFall());
				StartCoroutine(ClickCounter());
				mGameManager.mGameplayUI.GetChild(0).gameObject.SetActive(false);
			}
			mCamera.yPos += 0.05f;
			count++;
		}
		clickCounter++;
		// From the fourth step on, the cube generator receives the index two steps ahead of the
		// player.
		mPlayerStandingOnStep++;
		if (mPlayerStandingOnStep > 3)
		{
			mCubeGenerator.AddRigidbodyOnCube(mPlayerStandingOnStep+2);
		}

		gameObject.GetComponent<SpriteRenderer>().flipX = true;
		soundManager.PlaySoundOnce(soundManager.JumpSound1);
		KittyPosition kp = new KittyPosition();
		// The marker always moves a fixed 0.539 by 0.647 from its last target, not from the
		// sprite's current position, so queued hops chain end to end.
		kp.mStartPos = playerPos.transform.position;
		playerPos.transform.position = new Vector2(playerPos.transform.position.x + 0.539f, playerPos.transform.position.y + 0.647f);
		kp.mEndPos = playerPos.transform.position;
		// Mid-hop, the step is queued; otherwise the hop starts at once from the sprite's actual
		// position.
		if (jump)
		{
			kittyPositions.Add(kp);
		}
		else
		{
			startPos = gameObject.transform.position;
			endPos = playerPos.transform.position;
		}

		// Set by the revive methods, so the first hop after a continue restarts the cube fall with
		// no delay.
		if (revive)
		{
			StartCoroutine(mGameManager.waitToMakeCubesFall(0f));
			revive = false;
		}

		jump = true;
		mCubeGenerator.GenerateCube();
		ground = false;
		// 1 marks a +x hop and JumpRight stores 2 for -x; GoBackOnestep reads this value to undo
		// the last step.
		lastjump = 1;
	}
	public void JumpRight(){
		if(death)
			return;

		SetAnimatorSpeed();
		if (count < 3)
		{
			if (count == 0)
			{     
				StartCoroutine(mCubeGenerator.CubeFall());
				StartCoroutine(ClickCounter());
				mGameManager.mGameplayUI.GetChild(0).gameObject.SetActive(false);
			}
			mCamera.yPos += 0.05f;
			count++;
		}
		clickCounter++;
		mPlayerStandingOnStep++;
		if (mPlayerStandingOnStep > 3)
		{
			mCubeGenerator.AddRigidbodyOnCube(mPlayerStandingOnStep + 2);
		}
		gameObject.GetComponent<SpriteRenderer>().flipX = false;
		soundManager.PlaySoundOnce(soundManager.JumpSound1);
		KittyPosition kp = new KittyPosition();
		kp.mStartPos = playerPos.transform.position;
		playerPos.transform.position = new Vector2(playerPos.transform.position.x - 0.539f, playerPos.transform.position.y + 0.647f);
		kp.mEndPos = playerPos.transform.position;
		if (jump)
		{
			kittyPositions.Add(kp);
		}
		else
		{
			startPos = gameObject.transform.position;
			endPos = playerPos.transform.position;
		}
		jump = true;

		if (revive)
		{
			StartCoroutine(mGameManager.waitToMakeCubesFall(0f));
			revive = false;
		}

		mCubeGenerator.GenerateCube();
		ground = false;
		lastjump = 2;
	}
		public void OnTriggerEnter2D(Collider2D collision){

		// Scoring needs count above 0, so contacts before the first hop earn nothing. The score
		// rises by one per cube, so each milestone is reached once as it climbs. It only unlocks
		// while no continue has been offered.
		if (collision.CompareTag("Cube") && death == false && count>0) {
			mScore++;
			this.mGameManager.AddScore (mScore);

				playGames.IncrementAchievement("YOUR_ACHIEVEMENT_ID_AMATEUR", 1);
				playGames.IncrementAchievement("YOUR_ACHIEVEMENT_ID_TEENS_LOVE_TO_PLAY_IT_TOO", 1);

			if (mScore == 50 && GameManager.checkDeath == false) {
					playGames.UnlockAchievement("YOUR_ACHIEVEMENT_ID_CASUAL_GAMER");
			}

			if (mScore == 150 && GameManager.checkDeath == false) {
					playGames.UnlockAchievement("YOUR_ACHIEVEMENT_ID_MOST_PLAYED_GAME_OF_ALL_TIME");
			}

			if (mScore == 500 && GameManager.checkDeath == false) {
					playGames.UnlockAchievement("YOUR_ACHIEVEMENT_ID_LEGEND");
			}
		}
		if(collision.CompareTag("Death"))
		{
			// A Rigidbody2D is added only when none exists. Making it dynamic with gravity 10 lets
			// the sprite fall.
			if (gameObject.GetComponent<Rigidbody2D> () == null) {
				mRB2D = gameObject.AddComponent<Rigidbody2D> ();
			}

			jump = false;
			mDeathByFall = false;
			kittyPositions.Clear();
			// A continue is offered only if a rewarded video is available and the "RewardedVideo"
			// PlayerPrefs value is 0. It opens the panel and runs RewardedVideoTime every 0.1 s;
			// the other branch opens no result screen here.
			if (Ads.instance.CheckRewardedVideoAvailability () && PlayerPrefs.GetInt ("RewardedVideo") == 0) {
				mRB2D.bodyType = RigidbodyType2D.Dynamic;
				mRB2D.mass = 10;
				mRB2D.gravityScale = 10;
				gameObject.GetComponent<SpriteRenderer> ().sortingOrder = -1;
				soundManager.PlaySoundOnce (soundManager.mFallDeathSound);
				mGameManager.RewardedVideoPanel.SetActive (true);
				GameManager.checkDeath = true;
				InvokeRepeating ("RewardedVideoTime", 0.0f, 0.1f);
				death = true;
				mFBScript.FaceBookLogEvent (secondTurn, mScore);
			} else {
				mRB2D.bodyType = RigidbodyType2D.Dynamic;
				mRB2D.mass = 10;
				mRB2D.gravityScale = 10;
				gameObject.GetComponent<SpriteRenderer> ().sortingOrder = -1;
				soundManager.PlaySoundOnce (soundManager.mFallDeathSound);
				death = true;
				mFBScript.FaceBookLogEvent (secondTurn, mScore);

			}
			CubePathGenerator.mFallCubes = true;

		}

		if(collision.CompareTag("Fall"))
		{

			if (gameObject.GetComponent<Rigidbody2D> () == null) {
				mRB2D = gameObject.AddComponent<Rigidbody2D> ();
			}
			// Handled like "Death", except the death is marked as a fall.
			mDeathByFall = true;
			jump = false;
			kittyPositions.Clear();
			if (Ads.instance.CheckRewardedVideoAvailability () && PlayerPrefs.GetInt ("RewardedVideo") == 0) {
				mRB2D.bodyType = RigidbodyType2D.Dynamic;
				mRB2D.mass = 10;
				mRB2D.gravityScale = 10;
				gameObject.GetComponent<SpriteRenderer> ().sortingOrder = -1;
				soundManager.PlaySoundOnce (soundManager.mFallDeathSound);
				mGameManager.RewardedVideoPanel.SetActive (true);
				GameManager.checkDeath = true;
				InvokeRepeating ("RewardedVideoTime", 0.0f, 0.1f);
				death = true;
				mFBScript.FaceBookLogEvent (secondTurn, mScore);
			} else {
				mRB2D.bodyType = RigidbodyType2D.Dynamic;
				mRB2D.mass = 10;
				mRB2D.gravityScale = 10;
				gameObject.GetComponent<SpriteRenderer> ().sortingOrder = -1;
				soundManager.PlaySoundOnce (soundManager.mFallDeathSound);
				death = true;
				mFBScript.FaceBookLogEvent (secondTurn, mScore);

			}
			CubePathGenerator.mFallCubes = true;

		}
		// An obstacle hides the sprite and shows child 1 instead of dropping the body. Without a
		// continue, the result screen follows after 0.4 s.
		if (collision.CompareTag("Obstacle") && death == false) {
			mDeathByFall = false;
				soundManager.PlaySoundOnce (soundManager.mObstacleDeathSound);
				gameObject.GetComponent<SpriteRenderer> ().enabled = false;
				gameObject.transform.GetChild (1).gameObject.SetActive (true);
			if (Ads.instance.CheckRewardedVideoAvailability () && PlayerPrefs.GetInt ("RewardedVideo") == 0) {
				mGameManager.RewardedVideoPanel.SetActive(true);
				GameManager.checkDeath = true;
				InvokeRepeating ("RewardedVideoTime", 0.0f, 0.1f);
				death = true;
				mFBScript.FaceBookLogEvent (secondTurn, mScore);
			} else {
				StartCoroutine(PlayerDestroyed());
			death = true;
				mFBScript.FaceBookLogEvent (secondTurn, mScore);
			}
			
				CubePathGenerator.mFallCubes = true;

		}

		

	}

	private void OnTriggerExit2D(Collider2D collision){
		if(collision.CompareTag("Cube")){
			if (PreviousCube != null) {
				PreviousCube.GetComponent<Animator> ().enabled = false;
				PreviousCube.gameObject.transform.GetChild (3).gameObject.SetActive (false);
			}
			// Switches off the previous cube's animation and child 3, then fires this cube's
			// "shadow" trigger. SetAnimatorSpeed turns this cube off again at the next hop.
			collision.gameObject.GetComponent<Animator> ().enabled = true;
			collision.gameObject.GetComponent<Animator> ().SetTrigger ("shadow");
			PreviousCube = collision.gameObject;
		}
	}

	IEnumerator PlayerDestroyed()
	{
		// Real-time wait, so it still elapses when Time.timeScale is 0.
		yield return new WaitForSecondsRealtime (0.4f);
		ShowResult ();
	}

	public void ShowResult()
	{
		mGameManager.mGameOverUI.gameObject.SetActive(true);
		mGameManager.RewardedVideoPanel.SetActive (false);
		mGameManager.mGameplayUI.gameObject.SetActive(false);
		mGameManager.CheckFeedBack ();
		mGameManager.SubmitScoreOnServer (mScore);
		CancelInvoke ("RewardedVideoTime");
		// The interstitial is skipped after ad removal is bought, and otherwise needs the
		// "GameoverAd" PlayerPrefs value to be at least 4.
		if(PlayerPrefs.GetInt("removeAds") != 1 && PlayerPrefs.GetInt("GameoverAd") >= 4)
		Ads.instance.ShowInterstitial_SE ();
		// A score equal to the stored best is not written; only a strictly higher one replaces
		// "HighestScore".
		if (mScore <= PlayerPrefs.GetInt("HighestScore")) {
			mGameManager.mTotalScore.text = mScore.ToString();
			mGameManager.ScreenShotScore.text = mScore.ToString();
			mGameManager.mHighestScoreGameOver.text = "Best Record: "+(PlayerPrefs.GetInt("HighestScore").ToString());
			mGameManager.ScreenShotHighestScore.text = "Best Record: "+(PlayerPrefs.GetInt("HighestScore").ToString());
		} else {
			PlayerPrefs.SetInt ("HighestScore", mScore);
			mGameManager.mTotalScore.text = mScore.ToString();
			mGameManager.ScreenShotScore.text = mScore.ToString();
			mGameManager.mHighestScoreGameOver.text = "Best Record: "+(PlayerPrefs.GetInt("HighestScore").ToString());
			mGameManager.ScreenShotHighestScore.text = "Best Record: "+(PlayerPrefs.GetInt("HighestScore").ToString());
		}


		playGames.OnAddScoreToLeaderBorad (mScore);
	}

	public void RewardedVideoTime()
	{
		if (mGameManager.mGameOverUI.gameObject.activeSelf)
			return;
		// At 0.025 per call and a 0.1 s repeat, the fill reaches 1 after about 40 calls, four
		// seconds. Calls do nothing once the game-over UI is showing.
		if (mGameManager.RewardedVideoPanel.transform.GetChild (0).GetChild (1).GetComponent<Image> ().fillAmount >= 1)
			return;
		else{
			mGameManager.RewardedVideoPanel.transform.GetChild (0).GetChild (1).GetComponent<Image> ().fillAmount += 0.025f;
		
		}

	}

	/// <summary>
	/// Resumes on the cube last stood on. It resets the panel and countdown, restores the sprite
	/// and removes the body. It then moves the marker back by the last hop's step and puts the
	/// sprite there.
	/// </summary>
	public void GoBackOnestep()
	{
		mGameManager.RewardedVideoPanel.SetActive (false);
		CancelInvoke ("RewardedVideoTime");
		mGameManager.RewardedVideoPanel.transform.GetChild (0).GetChild (1).GetComponent<Image> ().fillAmount = 0.0f;
		gameObject.GetComponent<SpriteRenderer> ().enabled = true;
		death = false;
		secondTurn = true;
		gameObject.transform.GetChild (1).gameObject.SetActive (false);
		Destroy (gameObject.GetComponent<Rigidbody2D> ());
		gameObject.GetComponent<SpriteRenderer> ().sortingOrder = 31000;
		if (lastjump == 1) {
			playerPos.transform.position = new Vector2 (playerPos.transform.position.x - 0.539f, playerPos.transform.position.y - 0.647f);
			gameObject.transform.position = playerPos.transform.position;

		} else if(lastjump == 2) {
			playerPos.transform.position = new Vector2 (playerPos.transform.position.x + 0.539f, playerPos.transform.position.y - 0.647f);
			gameObject.transform.position = playerPos.transform.position;
		}
		mDeathByFall = false;
		revive = true;
		incrementor = 0.0f;

	}


	public void SetUpAgainForRewrdedVideo(){
		mGameManager.RewardedVideoPanel.SetActive (false);
		CancelInvoke ("RewardedVideoTime");
		mGameManager.RewardedVideoPanel.transform.GetChild (0).GetChild (1).GetComponent<Image> ().fillAmount = 0.0f;
		gameObject.GetComponent<SpriteRenderer> ().enabled = true;
		death = false;
		secondTurn = true;
		gameObject.transform.GetChild (1).gameObject.SetActive (false);
		Destroy (gameObject.GetComponent<Rigidbody2D> ());
		gameObject.GetComponent<SpriteRenderer> ().sortingOrder = 31000;

		// death is cleared above so this hop is not ignored. The target is the cube at count2 or,
		// if that entry is not tagged "Cube", the first later one that is. A target right of the
		// marker gets JumpLeft, which moves +x.
		if (mCubeGenerator.mCubePath[mCubeGenerator.count2].tag == "Cube") {
			if (mCubeGenerator.mCubePath[mCubeGenerator.count2].transform.position.x > playerPos.transform.position.x) {
				JumpLeft ();
			} else {
				JumpRight ();
			}
		} else {
			int i = 1;
			while (mCubeGenerator.count2 + i < mCubeGenerator.mCubePath.Count) {
				if (mCubeGenerator.mCubePath[mCubeGenerator.count2 + i].tag != "Cube") {
					i++;
				} else {
					break;
				}
			}
			if (mCubeGenerator.mCubePath [mCubeGenerator.count2 + i].transform.position.x > playerPos.transform.position.x) {
				JumpLeft ();
			} else {
				JumpRight ();
			}

		}

		// revive is set after the automatic hop, so the cube-fall restart waits for the player's
		// own next hop.
		mDeathByFall = false;
		revive = true;
		incrementor = 0.0f;

	}


	/// <summary>
	/// Started on the first hop, it loops for as long as the coroutine runs. Each real-time second
	/// it compares that second's hops with 4, 6 and 10, then resets the count. Seven hops in one
	/// second unlock the first two achievements.
	/// </summary>
	IEnumerator ClickCounter()
	{
		
		while (true)
		{
			yield return new WaitForSecondsRealtime(1f);
			if (clickCounter >= 4)
			{
				playGames.UnlockAchievement("YOUR_ACHIEVEMENT_ID_TODDLER");
			}
			if (clickCounter >= 6)
			{
				playGames.UnlockAchievement("YOUR_ACHIEVEMENT_ID_KID_FRIENDLY");
			}
			if (clickCounter >= 10)
			{
				playGames.UnlockAchievement("YOUR_ACHIEVEMENT_ID_CHILD_PRODIGY");
			}
			clickCounter = 0;
		}

	}

}
