/*
 * Acts as the trigger zone that ends a run. Cubes and obstacles entering it start falling under
 * physics and are destroyed once they leave. The player entering it starts the game-over flow
 * unless the rewarded video panel is open. That flow switches screens, saves the best score, and
 * submits the score to the server and the Play Games leaderboard. When the player leaves the zone,
 * its body stops simulating.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOver : MonoBehaviour
{
    public GameManager mGameManager;
    public CubePathGenerator pathGenerator;
    public PlayerController player;
    public void OnTriggerEnter2D(Collider2D collision)
    {
        //Change The Body Type Of Cube So That It Will Fall When Player Gone Out Of Game Screen
        if (collision.CompareTag("Cube")|| collision.CompareTag("Obstacle"))
        {
            // Setting the body to Dynamic makes gravity pull the cube or obstacle down.
            collision.gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        }

        //If Player Hit Gameover Trigger Then Player Will Die
        if (collision.CompareTag("Player")&& mGameManager.RewardedVideoPanel.activeInHierarchy == false)
        {
            // Reached only while the rewarded video panel is inactive.
            mGameManager.mGameOverUI.gameObject.SetActive(true);
            mGameManager.mGameplayUI.gameObject.SetActive(false);
            mGameManager.CheckFeedBack();

            mGameManager.SubmitScoreOnServer(player.mScore);

            // A score equal to the best keeps the saved value. Best 120 with score 120 stays 120;
            // score 121 saves 121, and both labels show "Best Record: 121".
            if (player.mScore <= PlayerPrefs.GetInt("HighestScore"))
            {
                mGameManager.mTotalScore.text = player.mScore.ToString();
                mGameManager.ScreenShotScore.text = player.mScore.ToString();
                mGameManager.mHighestScoreGameOver.text = "Best Record: " + PlayerPrefs.GetInt("HighestScore").ToString();
                mGameManager.ScreenShotHighestScore.text = "Best Record: " + PlayerPrefs.GetInt("HighestScore").ToString();
            }
            else
            {
                PlayerPrefs.SetInt("HighestScore", player.mScore);
                mGameManager.mTotalScore.text = player.mScore.ToString();
                mGameManager.ScreenShotScore.text = player.mScore.ToString();
                mGameManager.mHighestScoreGameOver.text = "Best Record: " + PlayerPrefs.GetInt("HighestScore").ToString();
                mGameManager.ScreenShotHighestScore.text = "Best Record: " + PlayerPrefs.GetInt("HighestScore").ToString();
            }


            // GPGDemo posts this only when the user is signed in.
            mGameManager.playGames.OnAddScoreToLeaderBorad(player.mScore);
            

        }
    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        //Destroy All Cube That Passes Gameover Trigger
        if (collision.CompareTag("Obstacle") || collision.CompareTag("Cube"))
        {
            Destroy(collision.gameObject);
        }
        if (collision.CompareTag("Player"))
        {
            // Turning off simulation freezes the player where it left the zone, so it raises no
            // further trigger events.
            collision.gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            collision.gameObject.GetComponent<Rigidbody2D>().simulated = false;
        }
    }
}
