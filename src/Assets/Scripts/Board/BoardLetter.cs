/*
 * Represents one letter cell of the puzzle board and forwards pointer presses, drags and releases
 * to BoardControllerPuzzle. Besides its text it holds power-up state: hint blinking, ghost fading,
 * a second letter it can swap to and a jumping-rock marker, plus eye animations for '+' block
 * cells. initialSetup must run before other calls because it caches the text component they use.
 * OnEnable and OnDisable pause and resume fades and event subscriptions, so a letter that is
 * disabled and enabled again keeps its state.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BoardLetter : MonoBehaviour
{
	public struct coordinates
	{
		public int px;
		public int py;
	}

	private int ID, row, col;
	private TextMeshProUGUI value;
	private string originalValue;
	public GameObject letter;
	public Animator letterAnim;
	public ParticleSystem hintUIEffect;
	public ParticleSystem foundUIEffect;

	public GameObject shapeBlock;
	public Animator shapeAnimation;
	private float timeForNextShapeAnimation;

	//Values if we're using these powerups
	private bool isBlinking, isHidden, isHiding;
	private int jumpingRockID;
	private bool isDoubleValueActive;
	private float doubleValueTime, doubleValueTimer;
	private string valueToChange;

	/// <summary>
	/// Shared by all letters: a press on any letter sets it and a release clears it, so moving over
	/// other letters selects them only while a press is held.
	/// </summary>
	private static bool activePointer = false;

	/// <summary>
	/// Static, so every letter reports to the controller passed to the most recent initialSetup.
	/// </summary>
	private static BoardControllerPuzzle boardControllerPuzzle;

	//Ghost Control
	private float ghostAlpha = 1f;



	private void OnEnable()
	{
		if(isBlinking)
        {
			letterHintPowerUp ();
		}

		// Resumes a fade that OnDisable froze: the alpha is restored from ghostAlpha and the
		// remaining fade restarts.
		if (isHiding) {
			value.CrossFadeAlpha (ghostAlpha, 0.0f, true);

			//This is in case the level ends and the letter was hiding. 
			onTimePowerUpDeactivated();
		}

		if (isHidden) {
			value.CrossFadeAlpha (0.0f, 0.0f, true);
		}

		if(isDoubleValueActive)
        {
			BoardLetterDoubleValue.OnChangeLetterValueNow += onChangeLetterValue;
		}
	}


	private void OnDisable()
	{
		if (isDoubleValueActive) {
			BoardLetterDoubleValue.OnChangeLetterValueNow -= onChangeLetterValue;
		}

		if (isHiding)
			onTimePowerUpActivated ();
		
		if (value.text == "+")
        {
			shapeAnimation.StopPlayback ();
		}
	}



	private void OnDestroy()
	{
		if (isDoubleValueActive) {
			BoardLetterDoubleValue.OnChangeLetterValueNow -= onChangeLetterValue;
		}
	}


	private void Update()
	{
		if(isHiding)
        {
			// The fade is polled here; at alpha zero the letter counts as hidden, and the
			// controller is told only when the level sets a ghost time.
			ghostAlpha = value.canvasRenderer.GetAlpha ();

			if(ghostAlpha == 0)
            {
				isHidden = true;
				isHiding = false;

				if(GameManager.instance.levelGetCurrentLevelInformation().getTimeForGhost() > 0)
                {
					GameObject boardGameObject = GameObject.FindGameObjectWithTag ("BoardControllerPuzzle");
					BoardControllerPuzzle boardController = (BoardControllerPuzzle)boardGameObject.GetComponent (typeof(BoardControllerPuzzle));

					boardController.onTimeUpForGhost ();
                }
            }
		}

		if(value.text == "+")
        {
			timeForNextShapeAnimation -= Time.deltaTime;

			if(timeForNextShapeAnimation < 0)
            {
				runShapeAnimation();
				// Integer Random.Range gives 5 to 14 whole seconds between eye animations.
				timeForNextShapeAnimation = Random.Range (5, 15);
			}
		}

		if(isBlinking)
        {
			// Once the animator is back in its normal state, the controller is asked to end the
			// hint.
			if(letterAnim.GetCurrentAnimatorStateInfo(0).shortNameHash == Animator.StringToHash("LetterNormalState"))
            {
				boardControllerPuzzle.stopLetterHint ();
			} 
        }

		if(isDoubleValueActive)
        {
			doubleValueTimer -= Time.deltaTime;

			// The swap waits while the letter is in the current swipe or blinking; the timer stays
			// negative, so it fires on the first frame both conditions clear.
			if(doubleValueTimer < 0 && !boardControllerPuzzle.getListOfSwyppedLetters().Contains(this) && !isBlinking)
            {
				animationDoubleValue ();
			}
        }
	}



	public void initialSetup(int colAux, int rowAux, string valueAux, BoardControllerPuzzle boardControllerPuzzleParam)
	{
		// Row-major index: on a board 5 wide, row 2 column 3 gives 13; double-value events are
		// matched against it.
		ID = rowAux * GameManager.instance.levelGetCurrentLevelInformation().getPX() + colAux;

		shapeBlock.SetActive (false);

		value = GetComponentInChildren<TextMeshProUGUI> ();
		setRow (rowAux);
		setCol (colAux);
		setValue (valueAux);

		isBlinking = false;
		isHidden = false;
		isHiding = false;
		jumpingRockID = -1;
		isDoubleValueActive = false;

		boardControllerPuzzle = boardControllerPuzzleParam;
	}




	public void setRow(int rowAux)
    {
		row = rowAux;
    }




	public void setCol(int colAux)
    {
		col = colAux;
    }


	public void setValue(string valueAux)
    {
		if(valueAux == "+")
        {
			shapeBlock.SetActive (true);
			timeForNextShapeAnimation = Random.Range (5, 15);
        }
        else
        {
			shapeBlock.SetActive (false);
			timeForNextShapeAnimation = 0f;
        }

		originalValue = valueAux;
		value.text = valueAux;
    }




	public int getRow()
    {
		return row;
    }



	public int getCol()
    {
		return col;
    }



	/// <summary>
	/// A hidden letter still answers with its original letter rather than its text.
	/// </summary>
	public string getValue()
    {
		if (isHidden)
			return originalValue;

		return value.text;
    }




	public string getOriginalValue()
    {
		return originalValue;
    }



	/// <summary>
	/// Called while the pointer passes over a letter; ignored unless a press began on a letter.
	/// </summary>
	public void clickOverOnWord()
    {
		if (!activePointer)
			return;

		boardControllerPuzzle.onLetterSelected (row, col, transform.position.x, transform.position.y);
	}



	public void clickOnWord()
	{
		activePointer = true;

		boardControllerPuzzle.onLetterSelected(row, col, transform.position.x, transform.position.y);
	}


	public void clickReleased()
	{
		activePointer = false;

		boardControllerPuzzle.onLetterReleased ();
	}




	//Powerup stuff
	public void letterHintPowerUp()
    {
		isBlinking = true;
		letterAnim.SetBool ("IsBlinking", true);

		runLetterHintPowerUp ();
	}



	private void runLetterHintPowerUp()
	{
		// A hidden letter turns fully visible and fades out again over 5 seconds; a fading one
		// fades over 5 seconds plus the level's rush time.
		if(isHidden)
        {
			value.canvasRenderer.SetAlpha (1f);
			value.CrossFadeAlpha (0f, 5f, false);
		}
		
		if (isHiding) {
			value.canvasRenderer.SetAlpha (1f);
			value.CrossFadeAlpha (0f, 5f + GameManager.instance.levelGetTimeForRush(GameManager.instance.levelGetCurrentLevelID()), false);
		}

		if(isDoubleValueActive)
        {
			// With isBlinking already true this takes the restoring branch of onChangeLetterValue,
			// so the hinted letter shows its original value.
			onChangeLetterValue (ID);
		}

		hintUIEffect.Play ();

		letterAnim.Play("HintAnimation");
	}



	/// <summary>
	/// Unlike stopLetterHintPowerUp, this also forces the animator into LetterNormalState
	/// immediately.
	/// </summary>
	public void stopLetterHintPowerUpNow()
    {
		letterAnim.SetBool ("IsBlinking", false);
		letterAnim.Play ("LetterNormalState");

		isBlinking = false;
	}



	public void stopLetterHintPowerUp()
    {
		letterAnim.SetBool ("IsBlinking", false);

		isBlinking = false;
	}



	public bool isLetterHintActive()
    {
		return isBlinking;
	}



	public bool isDoubleValue()
    {
		return isDoubleValueActive;
    }



	public void setupDoubleValue(float timer)
    {
		BoardLetterDoubleValue.OnChangeLetterValueNow += onChangeLetterValue;

		isDoubleValueActive = true;
		doubleValueTimer = timer;
		doubleValueTime = timer;

		valueToChange = originalValue;
		string alphabet = GameManager.instance.levelGetAlphabetForLevel (GameManager.instance.levelGetCurrentLevelID ());
		// Draws from the level alphabet until the result differs from the original letter.
		while (valueToChange == originalValue) {
			valueToChange = alphabet [Random.Range (0, alphabet.Length)].ToString ();
		}
	}



	public void setupDoubleValueFromFile(string valueToChangeParam, float timer)
	{
		BoardLetterDoubleValue.OnChangeLetterValueNow += onChangeLetterValue;

		isDoubleValueActive = true;
		doubleValueTimer = timer;
		doubleValueTime = timer;
		valueToChange = valueToChangeParam;
	}




	public void resetDoubleValue()
	{
		if (!isDoubleValueActive)
			return;
		
		BoardLetterDoubleValue.OnChangeLetterValueNow -= onChangeLetterValue;

		isDoubleValueActive = false;
		doubleValueTimer = 0;
		valueToChange = originalValue;
		value.text = originalValue;
	}




	/// <summary>
	/// Returns the alternative letter whichever one is showing: when valueToChange holds the
	/// original, the alternative is the displayed text.
	/// </summary>
	public string getDoubleValue()
    {
		if (originalValue == valueToChange)
			return value.text;

		return valueToChange;
	}



	public int getDoubleValueTimer()
    {
		return (int)doubleValueTime;
	}




	/// <summary>
	/// Every subscribed letter gets each event and filters by ID. A matching, active, non-blinking
	/// letter swaps its displayed and stored letters; a blinking or inactive match shows its
	/// original letter and keeps the alternative in valueToChange.
	/// </summary>
	public void onChangeLetterValue(int identifier)
	{
		if (ID != identifier || !isDoubleValueActive || isBlinking)
        {
			if (ID == identifier && value.text != originalValue) {
				valueToChange = value.text;
				value.text = originalValue;
			}
		}
		else
        {
			string valueAux = value.text;
			value.text = valueToChange;
			valueToChange = valueAux;
        }
	}



	private void animationDoubleValue()
    {
		doubleValueTimer = doubleValueTime;

		if (isBlinking)
			return;
		
		letterAnim.SetInteger("Identifier", ID);
		letterAnim.Play ("LetterDoubleValueAnimation", 0, 0);
	}



	public bool isLetterHidden()
    {
		return isHidden;
    }



	public void setGhostActive(float ghostTime)
    {
		isHiding = true;

		value.CrossFadeAlpha (0f, ghostTime, false);
	}



	public void setGhostFromFile()
    {
		value.CrossFadeAlpha (0.0f, 0.1f, false);

		isHidden = true;
	}



	public void resetGhost()
    {
		isHidden = false;
		isHiding = false;

		ghostAlpha = 1f;

		value.CrossFadeAlpha (1f, 0.1f, false);
	}



	public int getJumpingRockID()
    {
		return jumpingRockID;
	}



	public void setJumpingRockID(int jumpingRockIDParam)
    {
		jumpingRockID = jumpingRockIDParam;
    }



	public void resetJumpingRockID()
    {
		jumpingRockID = -1;
    }



	public bool isJumpingRockInThisLetter()
    {
		return jumpingRockID != -1;
    }



	public void animationLetterFailed()
    {
		if(!isBlinking)
			letterAnim.Play ("LetterFailedAnimation", 0, 0);
	}



	public void animationLetterFound(float delay)
	{
		StartCoroutine (animateLetterFoundWithDelay (delay));
	}



	IEnumerator animateLetterFoundWithDelay(float delay)
	{
		yield return new WaitForSeconds(delay);

		var shape = foundUIEffect.shape;
		// The particle shape radius is set to half the cell width.
		shape.radius = gameObject.GetComponent<RectTransform> ().sizeDelta.x / 2f;

		foundUIEffect.Play ();
		letterAnim.Play ("LetterFoundAnimation", 0, 0);
	}




	//GHOST POWER UP
	private void onTimePowerUpActivated()
    {
		// Freezes a running ghost fade by cross-fading to the current alpha over zero seconds.
		if(isHiding)
        {
			value.CrossFadeAlpha (value.canvasRenderer.GetAlpha(), 0.0f, true);
		}
	}



	private void onTimePowerUpDeactivated()
    {
		if (isHiding) {
			int timeLimit = 1;

			if (GameManager.instance.levelGetCurrentLevelInformation().getTimeLimit() > 0)
				timeLimit = GameManager.instance.levelGetCurrentLevelInformation().getTimeForGhost();

			// The time left is proportional to the alpha left: with timeLimit 10 and ghostAlpha
			// 0.4 the fade resumes over 4 seconds. Without a level time limit, timeLimit stays 1.
			float fadeTimeLeft = timeLimit * 1f - (1f - ghostAlpha) * (timeLimit * 1f);

			value.CrossFadeAlpha (0f, fadeTimeLeft, false);
		}
	}



	private void runShapeAnimation()
    {
		switch(Random.Range(0, 6))
        {
			case 0:
				shapeAnimation.Play ("eyes_left", 0, 0);
				break;

			case 1:
				shapeAnimation.Play ("eyes_front", 0, 0);
				break;

			case 2:
				shapeAnimation.Play ("eyes_right", 0, 0);
				break;

			case 3:
				shapeAnimation.Play ("eyes_closing_left", 0, 0);
				break;

			case 4:
				shapeAnimation.Play ("eyes_closing_front", 0, 0);
				break;

			default:
				shapeAnimation.Play ("eyes_closing_right", 0, 0);
				break;
		}
    }
}
