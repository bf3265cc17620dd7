using UnityEngine;

//Attached (by the animator controller of the letter prefab) to the state "LetterDoubleValueAnimation".
//When that animation ends, every BoardLetter with a double value listening is told the ID of the letter
//that played it (Animator int "Identifier", set in BoardLetter.animationDoubleValue) and that letter swaps its value.
public class BoardLetterDoubleValue : StateMachineBehaviour
{
	public delegate void ChangeLetterValueNow(int identifier);
	public static event ChangeLetterValueNow OnChangeLetterValueNow;



	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (OnChangeLetterValueNow != null)
			OnChangeLetterValueNow (animator.GetInteger ("Identifier"));
	}
}
