/*
 * Drives a two-tab score panel for Facebook friends and global players. GetFriendsLeaderboard
 * hides the game cubes and player, clears old rows and starts two requests to the score server.
 * The JSON replies become rows built from a Resources prefab, each showing rank, name, score,
 * trophy and a profile picture fetched by DownloadData. The global list is paged: a full page
 * clears the onetime flag, and scrolling near the bottom in Update then requests the next page,
 * with rank numbering carried over. A failed request or an empty Facebook id closes the panel
 * through ClosedPressed.
 */
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class SocialLeaderBoard : MonoBehaviour {

	/// <summary>
	/// Main menu panel, hidden while the board is open and shown again by ClosedPressed.
	/// </summary>
	public GameObject mMianmmenu;
	public Transform mLBContent;
	public Transform mGlobalContent;
	GameObject mLBCellprafab;
	Sprite mLightBg;
	Sprite mDarkBg;
	public GameObject player;
	/// <summary>
	/// Objects tagged Cube, cached when the board opens; a search that finds none keeps the
	/// previous array.
	/// </summary>
	GameObject[] Cubes;
	public Button mFBbutton;
	public GameObject mLoader;
    public GameManager gameManager;
	public GameObject FbUI;
	public Button LogoutButton;
	public Button Friends;
	public Button Global;
	public GameObject FriendsScrollReact;
	public GameObject GlobalScrollReact;
	private Vector2 ScrollreactEndPos = new Vector2(1, 0.1f);
	
	// Use this for initialization
	void Start () {

		FacebookScript.mInstance.mLeaderboard = this;
		gameObject.SetActive (false);
		mFBbutton.onClick.RemoveAllListeners ();
		mFBbutton.onClick.AddListener (() => {
			FacebookScript.mInstance.FaceBookLogin ();
		});

		LogoutButton.onClick.RemoveAllListeners ();
		LogoutButton.onClick.AddListener (() =>{
			FacebookScript.mInstance.FacebookLogout();
		});
		mLBCellprafab = Resources.Load<GameObject> ("Prefabs/leaderboard_cell");
		mLightBg = Resources.Load<Sprite> ("leaderboard/Black_block");
		mDarkBg = Resources.Load<Sprite> ("leaderboard/White_block");

	}
	/// <summary>
	/// Paging gate: it is false only after a global page came back with exactly perPage rows, and
	/// it is set true again as soon as the next page is requested, so each full page triggers one
	/// request.
	/// </summary>
	bool onetime = true;
	int perPage = 20;
	/// <summary>
	/// Last global page requested; the first request is page 1 and each CallTenMore adds one.
	/// </summary>
	int pageCount = 1;
	/// <summary>
	/// Runs only while the board is active. A vertical position of 1 is the top and 0 is the
	/// bottom, so the check fires within the last tenth of the global list, but not at exactly 0.
	/// </summary>
	void Update(){
		if (GlobalScrollReact.GetComponent <ScrollRect> ().verticalNormalizedPosition < 0.1f &&
			GlobalScrollReact.GetComponent <ScrollRect> ().verticalNormalizedPosition > 0) {
			Debug.Log ("CallTenMore");
			CallTenMore ();
		}
	}
	/// <summary>
	/// Next rank to print in the global list; it carries across pages, so with 20 rows per page,
	/// page 2 starts at 21.
	/// </summary>
	int RankCounterForGlobal = 1;
	/// <summary>
	/// Does nothing while onetime is true; resetting it right after starting the coroutine stops
	/// Update from requesting the same page again on the frames before the reply arrives.
	/// </summary>
	void CallTenMore(){
		if (!onetime) {
            Debug.Log("Called");
			pageCount++;
			StartCoroutine (GlobalLeaderboard (perPage, pageCount));
            onetime = true;
		}
	}

	/// <summary>
	/// Shows the Facebook prompt and adds a login action to the button at child 0, then child 2, of
	/// that prompt.
	/// </summary>
	void OkButton(){
		FbUI.SetActive (true);
		FbUI.transform.GetChild (0).GetChild (2).GetComponent <Button>().onClick.AddListener (() => {
			FacebookScript.mInstance.FaceBookLogin ();
		});
	}

	/// <summary>
	/// Clears both lists and resets page, paging flag, rank and scroll, so a reopened board starts
	/// at page 1, rank 1, at the top, and asks for page 2 only after a full page 1.
	/// </summary>
	void RemoveChilds(){
		// Object.Destroy takes effect at the end of the frame, so the rows stay counted while
		// these loops run.
		int ChildCount = mLBContent.childCount;
		for (int i = ChildCount -1; i >= 0; i--) {
			GameObject.Destroy( mLBContent.GetChild (i).gameObject);
		}
		int GlobalChildCount = mGlobalContent.childCount;
		for (int i = GlobalChildCount -1; i >= 0; i--) {
			GameObject.Destroy( mGlobalContent.GetChild (i).gameObject);
		}
		pageCount = 1;
		onetime = true;
		FriendsScrollReact.GetComponent <ScrollRect> ().normalizedPosition =new Vector2(1,1);
		GlobalScrollReact.GetComponent <ScrollRect> ().normalizedPosition =new Vector2(1,1);
        RankCounterForGlobal = 1;
	}

	public void PopulateLeaderBoard(string data){
		// The cast expects a JSON array of objects; any other top-level value makes it throw.
		List<object> list = (List<object>)Json.Deserialize(data);
		int SetColor = 0;
		// An empty reply gets a single highlighted row labelled me with the locally stored best
		// score, and that score is submitted to the server; this row gets no rank or trophy set.
		if (list.Count == 0) {
			string id = FacebookScript.mInstance.mFBUserId;
			string textData = PlayerPrefs.GetInt ("HighestScore").ToString ();
			GameObject cell = Instantiate (mLBCellprafab);
			cell.GetComponent<Image> ().sprite = mDarkBg;
			cell.transform.Find("place_holder").GetComponent<Image> ().sprite = Resources.Load <Sprite>("leaderboard/Icon_Border_me");
			cell.transform.Find("score").GetComponent<Text> ().color =new Color(1f, 162f / 255.0f, 0f, 1f);
			cell.transform.Find("name").GetComponent<Text> ().color =new Color(1f, 162f / 255.0f, 0f, 1f);
			cell.transform.Find("name").GetComponent<Text> ().text = "me";
			cell.transform.Find("score").GetComponent<Text> ().text = textData;
			cell.transform.SetParent (mLBContent);
			cell.transform.localScale = Vector3.one;
			StartCoroutine (DownloadData (id, cell.transform.Find ("place_holder").Find ("Image")));
            gameManager.SubmitScoreOnServer (PlayerPrefs.GetInt ("HighestScore"));
		}


		// Rows follow the reply's order; SetColor is both the stripe index and the zero-based
		// rank, starting over on each call.
		for (int i = 0; i < list.Count; i++) {
			Dictionary<string,object> entry = (Dictionary<string,object>)list [i];
			// Each entry needs fbid and score keys; a missing key throws from the dictionary
			// indexer.
			string id = entry ["fbid"].ToString ();
			string textData = entry ["score"].ToString ();
			GameObject cell = Instantiate (mLBCellprafab);
			if (SetColor % 2 == 0) {
				cell.GetComponent<Image> ().sprite = mLightBg;
			} else {
				cell.GetComponent<Image> ().sprite = mDarkBg;
			}
			// The signed-in user's row gets the me border and orange text (255, 162, 0).
			if (id == FacebookScript.mInstance.mFBUserId) {
				cell.transform.Find("place_holder").GetComponent<Image> ().sprite = Resources.Load <Sprite>("leaderboard/Icon_Border_me");
				cell.transform.Find("score").GetComponent<Text> ().color =new Color(1f, 162f / 255.0f, 0f, 1f);
				cell.transform.Find("name").GetComponent<Text> ().color =new Color(1f, 162f / 255.0f, 0f, 1f);
			}
	
			cell.transform.Find("name").GetComponent<Text> ().text = FacebookScript.mInstance.GetFBName (id);
			cell.transform.Find("score").GetComponent<Text> ().text =textData ;
			cell.transform.SetParent (mLBContent);
			cell.transform.localScale = Vector3.one;
            //to add counting
            cell.transform.Find("Counter").GetComponent<Text>().text = (SetColor+1).ToString();
            // Example: the first three entries (SetColor 0, 1, 2) get the gold, silver and bronze
            // trophy sprites; from the fourth on, the trophy object is hidden.
            if (SetColor == 0)
            {
                cell.transform.Find("Trophies").GetComponent<Image>().sprite=Resources.Load <Sprite>("leaderboard/trophy");
                //change the image to trophy1
            }
            else if (SetColor == 1)
            {
                cell.transform.Find("Trophies").GetComponent<Image>().sprite = Resources.Load<Sprite>("leaderboard/trophy_silver");
                //change the image to trophy2
            }
            else if (SetColor == 2)
            {
                cell.transform.Find("Trophies").GetComponent<Image>().sprite = Resources.Load<Sprite>("leaderboard/trophy_bronze");
                //change the image to trophy3
            }
            else
            {
                cell.transform.Find("Trophies").gameObject.SetActive(false);
            }
			StartCoroutine (DownloadData (id, cell.transform.Find ("place_holder").Find ("Image")));
            SetColor++;
		}

	}

	/// <summary>
	/// Shows fbid's picture from the cache file persistentDataPath/fbid.png when it exists.
	/// Otherwise it downloads from the Graph API and writes the cache; a failed download leaves the
	/// row blank and writes nothing.
	/// </summary>
	IEnumerator DownloadData(string fbid, Transform image){
		// Both paths go through GetFullPath, so an fbid whose path segments lead outside
		// persistentDataPath fails the prefix check and the coroutine ends without an image.
		string baseDir = System.IO.Path.GetFullPath (Application.persistentDataPath + "/");
		string path = System.IO.Path.GetFullPath (Application.persistentDataPath + "/"+ fbid+".png");
		if (!path.StartsWith (baseDir, System.StringComparison.Ordinal)) {
			yield break;
		}
		if (System.IO.File.Exists (path)) {
			// LoadSprite returns null for a cache file it cannot decode and deletes that file, so
			// the row stays blank now and the next visit downloads the picture again.
			image.GetComponent<Image> ().sprite = LoadSprite (path);
		} else {
			string url = "https://graph.facebook.com/" + fbid + "/picture?height=256";
			using (WWW www = new WWW (url)) {
				yield return www;
				if (!string.IsNullOrEmpty (www.error)) {
					yield break;
				}
				Debug.Log ("Loaded");
				Texture2D texture = www.texture;
				// Vector2.zero puts the sprite pivot at its bottom-left corner.
				image.GetComponent<Image> ().sprite = UnityEngine.Sprite.Create (texture, new Rect (0.0f, 0.0f, texture.width,texture.height), Vector2.zero);
				// The texture is re-encoded as PNG before caching, whatever format the server
				// sent.
				byte[] byteArray = texture.EncodeToPNG();

				System.IO.File.WriteAllBytes (path, byteArray);
			}
		}
	}
	Sprite LoadSprite(string path){
		if (System.IO.File.Exists (path)) {
			byte[] data = System.IO.File.ReadAllBytes (path);
			// The 1x1 size is a placeholder; LoadImage resizes the texture to the decoded image.
			Texture2D texture = new Texture2D( 1, 1 );
			if (!texture.LoadImage( data )) {
				System.IO.File.Delete (path);
				return null;
			}
			Sprite sprite = UnityEngine.Sprite.Create (texture, new Rect (0.0f, 0.0f, texture.width,texture.height), Vector2.zero);
			return sprite;
		}
		return null;
	}

	/// <summary>
	/// Also the fallback for each failed request or empty Facebook id, so a failure returns the
	/// player to the main menu with cubes and player visible.
	/// </summary>
	public void ClosedPressed(){
		gameObject.SetActive (false);
		mMianmmenu.SetActive (true);
		SHowHideCubes (true);
	}

	/// <summary>
	/// After SetActive(show), child 4 is active in the hierarchy only when show is true and the
	/// child is active itself, so RotateCoin fires only when showing; that child needs an Animator.
	/// </summary>
	public void SHowHideCubes(bool show){
		for (int i = 0; i < Cubes.Length; i++) {
			Cubes [i].SetActive (show);

			if (Cubes [i].transform.GetChild(4).gameObject.activeInHierarchy) {
				Cubes [i].transform.GetChild(4).GetComponent <Animator>().SetTrigger ("RotateCoin");
			}
		} player.SetActive (show);
	}

	/// <summary>
	/// Order matters: Cubes must be cached before SHowHideCubes reads it, and RemoveChilds resets
	/// page, rank and the paging gate before the two requests start and run side by side.
	/// </summary>
	public void GetFriendsLeaderboard(){
        gameObject.SetActive(true);
        mMianmmenu.SetActive(false);
        GameObject[] go = GameObject.FindGameObjectsWithTag ("Cube");
		if(go.Length > 0){
			Cubes = go;
		}
		SHowHideCubes(false);
		RemoveChilds ();
		StartCoroutine (FriendsLeaderboard ());
		StartCoroutine (GlobalLeaderboard ());
	}

	IEnumerator FriendsLeaderboard(){
		string user_id = FacebookScript.mInstance.GetUserFBId ();
		
		// Only an empty id skips the request and closes the board.
		if (user_id != string.Empty) {
			WWWForm requestform = new WWWForm ();
			// The friend ids go as one form field holding the JSON text from GetFriendsIDJSON.
			requestform.AddField ("friends_fbids", FacebookScript.mInstance.GetFriendsIDJSON());
			using (UnityWebRequest www = UnityWebRequest.Post ("http://www.leaderboard-server.example/fbleaderboard/com.examplestudio.cube.jump.kitty.jumping.games/scores", requestform)) {
				yield return www.SendWebRequest();


				if (www.isNetworkError || www.isHttpError) {
					Debug.Log ("****ERROR****"+ www.error);
					ClosedPressed ();
				} else {
					string data = System.Text.Encoding.UTF8.GetString (www.downloadHandler.data);
					PopulateLeaderBoard (data);
					// Only a successful friends reply hides the loader, reveals the panel and
					// selects the friends tab; the global reply never touches the loader.
					OpenFriendsList (true);
					OpenFriendsLeaderboard ();
				}
			}
		} else {
			ClosedPressed ();
		}
	}

	/// <summary>
	/// Defaults fetch the first page of 20. Example: per_page 20 and page 2 build the query
	/// per_page=20&amp;page=2.
	/// </summary>
	IEnumerator GlobalLeaderboard(int per_page = 20, int page = 1){
		string user_id = FacebookScript.mInstance.GetUserFBId ();

		if (user_id != string.Empty) {
            string mPerPage = "per_page="+per_page.ToString();
			string mPage = "page="+page.ToString();
			using (UnityWebRequest www = UnityWebRequest.Get ("http://www.leaderboard-server.example/fbleaderboard/com.examplestudio.cube.jump.kitty.jumping.games/scores_global?" + mPerPage+"&"+mPage)) {
				yield return www.SendWebRequest();


				if (www.isNetworkError || www.isHttpError) {
					Debug.Log ("****ERROR****"+ www.error);
					// A failed page, including one requested later by scrolling, closes the whole
					// board.
					ClosedPressed ();
				} else {
					string data = System.Text.Encoding.UTF8.GetString (www.downloadHandler.data);
					PopulateGlobalLeaderBoard (data);
				}
			}
		} else {
			ClosedPressed ();
		}
	}
	public void PopulateGlobalLeaderBoard(string data){
		Debug.Log ("............  "+ data.ToString());
		List<object> list = (List<object>)Json.Deserialize(data);
		int SetColor = 0;
		for (int i = 0; i < list.Count; i++) {
			Dictionary<string,object> entry = (Dictionary<string,object>)list [i];
			string id = entry ["fbid"].ToString ();
			string textData = entry ["score"].ToString ();
			string name = string.Empty;
			// Without a name key, the row shows the fbid instead.
			if (entry.ContainsKey ("name")) {
				name = entry ["name"].ToString ();
			} else {
				name = id;
			}
			GameObject cell = Instantiate (mLBCellprafab);
			// SetColor restarts at 0 on each page; because perPage is 20, an even number, the
			// stripes still alternate across page boundaries.
			if (SetColor % 2 == 0) {
				cell.GetComponent<Image> ().sprite = mLightBg;
			} else {
				cell.GetComponent<Image> ().sprite = mDarkBg;
			}
			if (id == FacebookScript.mInstance.mFBUserId) {
				cell.transform.Find("place_holder").GetComponent<Image> ().sprite = Resources.Load <Sprite>("leaderboard/Icon_Border_me");
				cell.transform.Find("score").GetComponent<Text> ().color =new Color(1f, 162f / 255.0f, 0f, 1f);
				cell.transform.Find("name").GetComponent<Text> ().color =new Color(1f, 162f / 255.0f, 0f, 1f);
			}

			cell.transform.Find("name").GetComponent<Text> ().text = name;
			cell.transform.Find("score").GetComponent<Text> ().text =textData ;
			cell.transform.SetParent (mGlobalContent);
            cell.transform.localScale = Vector3.one;
               //to add counting
            cell.transform.Find("Counter").GetComponent<Text>().text =RankCounterForGlobal.ToString();
            // Trophies follow the global rank, so only page 1 can show them; later rows hide the
            // trophy object.
            if (RankCounterForGlobal == 1)
            {
                cell.transform.Find("Trophies").GetComponent<Image>().sprite = Resources.Load<Sprite>("leaderboard/trophy");
                //change the image to trophy1
            }
            else if (RankCounterForGlobal == 2)
            {
                cell.transform.Find("Trophies").GetComponent<Image>().sprite = Resources.Load<Sprite>("leaderboard/trophy_silver");
                //change the image to trophy2
            }
            else if (RankCounterForGlobal == 3)
            {
                cell.transform.Find("Trophies").GetComponent<Image>().sprite = Resources.Load<Sprite>("leaderboard/trophy_bronze");
                //change the image to trophy3
            }
            else
            {
                cell.transform.Find("Trophies").gameObject.SetActive(false);
            }
			StartCoroutine (DownloadData (id, cell.transform.Find ("place_holder").Find ("Image")));
			SetColor++;
            RankCounterForGlobal++;
		}
		// Exactly perPage rows reopen the gate for the next page; a shorter page, for example 7
		// rows, leaves onetime true and ends paging until RemoveChilds runs.
		if(SetColor == perPage){
			onetime = false;
		}
	}





	/// <summary>
	/// Toggles panel children 0–3 and 5–7 by index, leaves child 4 as it is and gives the loader
	/// the opposite state; reordering the panel's children changes what this toggles.
	/// </summary>
	public void OpenFriendsList(bool activate = true){
		mLoader.SetActive (!activate);
		gameObject.transform.GetChild(0).gameObject.SetActive (activate);
		gameObject.transform.GetChild(1).gameObject.SetActive (activate);
		gameObject.transform.GetChild(2).gameObject.SetActive (activate);
		gameObject.transform.GetChild(3).gameObject.SetActive (activate);
		gameObject.transform.GetChild(5).gameObject.SetActive (activate);
		gameObject.transform.GetChild(6).gameObject.SetActive (activate);
		gameObject.transform.GetChild(7).gameObject.SetActive (activate);
	}

	/// <summary>
	/// Shows the friends scroll view and hides the global one; both tab buttons get the same look,
	/// with child 0 hidden and Image enabled.
	/// </summary>
	public void OpenFriendsLeaderboard(){
		GlobalScrollReact.SetActive (false);
		FriendsScrollReact.SetActive (true);
		Global.gameObject.transform.GetChild(0).gameObject.SetActive (false);
		Friends.gameObject.transform.GetChild (0).gameObject.SetActive (false);
		Friends.GetComponent <Image> ().enabled = true;
		Global.GetComponent <Image> ().enabled = true;
	}
	/// <summary>
	/// Mirror of OpenFriendsLeaderboard: the global view is shown, and both tabs get child 0 shown
	/// and Image disabled.
	/// </summary>
	public void OpenGlobalLeaderboard(){
		GlobalScrollReact.SetActive (true);
		FriendsScrollReact.SetActive (false);
		Global.gameObject.transform.GetChild(0).gameObject.SetActive (true);
		Friends.gameObject.transform.GetChild (0).gameObject.SetActive (true);
		Friends.GetComponent <Image> ().enabled = false;
		Global.GetComponent <Image> ().enabled = false;
	}
}
