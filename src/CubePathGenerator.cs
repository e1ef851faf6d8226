/*
 * Builds a zigzag staircase of cubes and then drops it step by step behind the player.
 * GenerateCube moves the waiting cube to cubePosition and records it in mCubePath. It then moves
 * that marker diagonally up and creates the next cube, sometimes adding an obstacle on the unused
 * side. The CubeFall coroutine walks mCubePath in order with count2 and turns each entry into a
 * falling body. Its interval shrinks over time, and the static mFallCubes flag pauses it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CubePathGenerator : MonoBehaviour 
{
    public static bool mFallCubes = false;

    public GameObject currentCube;

    public GameObject NextCubePrefab;

    public PlayerController player;

    /// <summary>
    /// Cubes and obstacles sit here in placement order; an obstacle directly follows the cube it
    /// stands on.
    /// </summary>
    public List<GameObject> mCubePath;

    float wait = 0.7f;

    int count = 0;

    public int count2 = 0;

    public GameObject[] obstacles;

    public GameObject currentObstacle;

    int mRandom;

    int mObstacleRandom;

    int mCoinRandom;

    int coinCount = 1;

    public Vector3 mObstaclePreviousPosition;

    public Vector3 mCubePreviousPosition;

    public GameObject cubePosition;

    /// <summary>
    /// Obstacles placed back to back get decreasing sorting orders, for example 27999 and then
    /// 27998, so the newer one draws behind. A step without an obstacle resets the count to 28000.
    /// </summary>
    int sortingOrder = 28000;

    void Start () 
    {
        mCubePath = new List<GameObject>();
        Application.targetFrameRate = 60;
        // Count reaches 5 here, so these first cubes all get kinematic bodies at once, and
        // mCubePath indices still equal count because no obstacles appear yet.
        for (int i = 0; i < 5; i++) 
        {
            GenerateCube ();
        }
    }
        
    public void GenerateCube()
    {
        mRandom = Random.Range (0,2);
        mObstacleRandom = Random.Range(0, 10);
        mCubePath.Add (currentCube);
        // mRandom picks the side the path continues on, and that child's collider is turned off.
        currentCube.transform.GetChild (mRandom).GetComponent <BoxCollider2D> ().enabled = false;
        currentCube.GetComponent <Animator> ().enabled =false;
        currentCube.transform.position = cubePosition.transform.position;
        // Example: mRandom 0 moves the marker by (+0.539, +0.647); mRandom 1 moves it by (-0.539,
        // +0.647).
        if(mRandom == 0)
        {
            cubePosition.transform.position = cubePosition.transform.position + new Vector3 (0.539f, 0.647f, 0);
        }
        else if(mRandom == 1)
        {
            cubePosition.transform.position = cubePosition.transform.position + new Vector3 (-0.539f, 0.647f, 0);
        }
        if(count < 6) 
        {
            currentCube.GetComponent <Animator> ().enabled =false;
            currentCube = Instantiate (NextCubePrefab, currentCube.transform.GetChild (mRandom).position, Quaternion.identity);
            currentCube.GetComponent <Animator> ().enabled =false;
            AddRigidbodyOnCube (count);
            count++;
        }
        else
        {
            if(mObstacleRandom < 3)
            {
                // The obstacle sits on the side the path does not take, and that child's collider
                // is disabled too.
                mObstaclePreviousPosition = currentCube.transform.GetChild (1 - mRandom).position;
                currentObstacle = Instantiate (obstacles [mObstacleRandom], mObstaclePreviousPosition + new Vector3 (0,1f,0), Quaternion.identity);
                currentCube.transform.GetChild (1 - mRandom).GetComponent <BoxCollider2D> ().enabled = false;
                currentObstacle.GetComponent <Animator> ().SetTrigger ("spawn");
                mCubePath.Add (currentObstacle);
                currentObstacle.GetComponent <SpriteRenderer>().sortingOrder = sortingOrder -=1;
            }
            else
            {
                sortingOrder = 28000;
            }
            mCubePreviousPosition = currentCube.transform.GetChild (mRandom).position;
            // This position lasts only until the next call, which moves the cube to cubePosition;
            // it sets where the spawn animation plays.
            currentCube = Instantiate (NextCubePrefab, mCubePreviousPosition + new Vector3 (0,1f,0), Quaternion.identity);
            currentCube.GetComponent <Animator> ().SetTrigger ("spawn");
        }
    }

    public IEnumerator CubeFall ()
    {
        while (true) 
        {
            // WaitForSecondsRealtime ignores Time.timeScale. mCubePath must already hold index
            // count2 when the wait ends.
            yield return new WaitForSecondsRealtime(wait);
            if(!mFallCubes)
            { 
                // Destroyed Unity objects compare equal to null, so removed entries are skipped
                // but still counted.
                if(mCubePath[count2] != null)
                {
                    if(mCubePath [count2].gameObject.GetComponent <Rigidbody2D> () == null)
                    {
                        AddRigidbodyOnCube (count2);
                    }
                    mCubePath[count2].gameObject.GetComponent <Rigidbody2D> ().bodyType = RigidbodyType2D.Dynamic;
                    if(mCubePath[count2].tag == "Cube")
                    {
                        mCubePath[count2].transform.GetChild(2).gameObject.SetActive(true);
                    }
                }
                count2++;
                // The wait drops by 0.01 on each step, from 0.7 to about 0.2 after 50 steps.
                if (wait > 0.2f) 
                {
                    wait = wait - 0.01f;
                }
            }
        }
    }

    /// <summary>
    /// New bodies start kinematic with mass 5 and gravity scale 10; CubeFall later switches them to
    /// dynamic.
    /// </summary>
    public void AddRigidbodyOnCube(int cubeCount)
    {
        if (mCubePath[cubeCount].GetComponent <Rigidbody2D>() == null) 
        {
            Rigidbody2D cubeRigidbody = mCubePath [cubeCount].AddComponent<Rigidbody2D> ();
            cubeRigidbody.bodyType = RigidbodyType2D.Kinematic;
            cubeRigidbody.mass = 5;
            cubeRigidbody.gravityScale = 10; 
            // For an obstacle, the following entry (the next cube) gets a body too, and the
            // player's step count advances to match.
            if(mCubePath[cubeCount].CompareTag("Obstacle"))
            {
                cubeCount++;
                player.mPlayerStandingOnStep++;
                cubeRigidbody = mCubePath [cubeCount].AddComponent<Rigidbody2D> ();
                cubeRigidbody.bodyType = RigidbodyType2D.Kinematic;
                cubeRigidbody.mass = 5;
                cubeRigidbody.gravityScale = 10; 
            }
        }
    }
}
