using UnityEngine;

public class SetCubePosition : StateMachineBehaviour
{
	public GameManager mcubePath;
     public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
     mcubePath = (GameManager)FindObjectOfType(typeof(GameManager));
            Debug.Log("Exittttttttttttttttttttt");
     mcubePath.counterCubeGeneratoer++;
     mcubePath.cubeBool = true;
		}

}
