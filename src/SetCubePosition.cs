/*
 * When an animator state with this behaviour exits, finds the scene's GameManager, increments
 * counterCubeGeneratoer and sets cubeBool.
 */
using UnityEngine;

public class SetCubePosition : StateMachineBehaviour
{
	public GameManager mGameManager;
     public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
     mGameManager = (GameManager)FindObjectOfType(typeof(GameManager));
            Debug.Log("Exittttttttttttttttttttt");
     mGameManager.counterCubeGeneratoer++;
     mGameManager.cubeBool = true;
		}

}
