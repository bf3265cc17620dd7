/*
 * Moves one jumping obstacle around the board: after each landing it waits timeBetweenJumps
 * seconds, then asks BoardControllerDrawAndSwipe to move it, and changePosition slides it to the
 * new spot. Update drives both timers, and -1 in animationTime or nextJumpTimer marks that phase
 * as idle. setUp must run first, and startTheJumpingRock begins the first wait. While paused or
 * during the catch power-up, Update skips both movement and jump requests.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoardJumpingRock : MonoBehaviour
{
	public int jumpingRockAnimationSeconds = 1;

	public Animator jumpingRockAnimation;
	public Image jumpingRockImageTop, jumpingRockImageBottom, jumpingRockImageCatch;

	private BoardControllerDrawAndSwipe boardControllerDrawAndSwipe;

	private float timeBetweenJumps, nextJumpTimer;
	private float animationTime = -1f;
	private Vector3 initialPosition, finalPosition;

	private int jumpingRockID;

	private int row, col;

	private bool pause;

	private float timeForCatchemPowerUp;



	void Update ()
	{
		if (pause)
			return;

		// During the catch power-up Update returns early, so the rock cannot move; on the frame
		// the countdown goes negative, the power-up ends and normal timing continues in that same
		// frame.
		if (timeForCatchemPowerUp > 0) {
			timeForCatchemPowerUp -= Time.deltaTime;

			if (timeForCatchemPowerUp < 0)
				catchemPowerUpOver ();
			else
				return;
		}

		if (animationTime != -1) {
			// Linear slide from start to target: with jumpingRockAnimationSeconds at 1 and 0.5 s
			// elapsed, the rock sits halfway. Past the duration it snaps to the target and the
			// wait for the next jump starts.
			if (animationTime <= jumpingRockAnimationSeconds * 1f) {
				transform.GetComponent<RectTransform> ().localPosition = Vector3.Lerp (initialPosition, finalPosition, animationTime / (jumpingRockAnimationSeconds * 1f));

				animationTime += Time.deltaTime;
			} else {
				transform.localPosition = finalPosition;
				animationTime = -1f;

				nextJumpTimer = 0f;
			}

		}

		if(nextJumpTimer != -1)
        {
			if (nextJumpTimer <= timeBetweenJumps)
				nextJumpTimer += Time.deltaTime;
			else
			{
				// The request is sent once per wait; nextJumpTimer then stays -1 until a landing,
				// startTheJumpingRock or catchemPowerUpStart sets it back to 0.
				boardControllerDrawAndSwipe.onJumpingRocksJump (jumpingRockID);
				nextJumpTimer = -1f;
			}
		}
	}



	public void setUp(int jumpingRockIDParam, int timeBetweenJumpsParam, BoardControllerDrawAndSwipe boardControllerDrawAndSwipeParam)
	{
		// Integer Random.Range excludes 6, giving 0 to 5; 0 has no case and keeps whatever sprites
		// the images already hold.
		switch(Random.Range(0, 6))
        {
			case 1:
				jumpingRockImageTop.sprite = Resources.Load<Sprite> ("Sprites/Icons/img_stapler-green-top");
				jumpingRockImageBottom.sprite = Resources.Load<Sprite> ("Sprites/Icons/img_stapler-green-bottom");
				break;
			case 2:
				jumpingRockImageTop.sprite = Resources.Load<Sprite> ("Sprites/Icons/img_stapler-blue-top");
				jumpingRockImageBottom.sprite = Resources.Load<Sprite> ("Sprites/Icons/img_stapler-blue-bottom");
				break;
			case 3:
				jumpingRockImageTop.sprite = Resources.Load<Sprite> ("Sprites/Icons/img_stapler-purple-top");
				jumpingRockImageBottom.sprite = Resources.Load<Sprite> ("Sprites/Icons/img_stapler-purple-bottom");
				break;
			case 4:
				jumpingRockImageTop.sprite = Resources.Load<Sprite> ("Sprites/Icons/img_stapler-red-top");
				jumpingRockImageBottom.sprite = Resources.Load<Sprite> ("Sprites/Icons/img_stapler-red-bottom");
				break;
			case 5:
				jumpingRockImageTop.sprite = Resources.Load<Sprite> ("Sprites/Icons/img_stapler-yellow-top");
				jumpingRockImageBottom.sprite = Resources.Load<Sprite> ("Sprites/Icons/img_stapler-yellow-bottom");
				break;
		}

		jumpingRockImageCatch.gameObject.SetActive (false);

		jumpingRockID = jumpingRockIDParam;
		timeBetweenJumps = timeBetweenJumpsParam * 1f;
		nextJumpTimer = -1f;

		boardControllerDrawAndSwipe = boardControllerDrawAndSwipeParam;

		pause = false;
	}



	public void startTheJumpingRock()
	{
		if (pause)
			setPause (false);

		nextJumpTimer = 0f;
	}



	public int getJumpingRockID()
	{
		return jumpingRockID;
	}



	public void changePosition(Vector3 position)
    {
		initialPosition = transform.GetComponent<RectTransform> ().localPosition;
		finalPosition = position;

		animationTime = 0f;

		jumpingRockAnimation.Play ("Jump", 0, 0);
	}



	public Vector3 getPosition()
	{
		return transform.localPosition;
	}



	public void setRow(int rowParam)
	{
		row = rowParam;
	}



	public void setCol(int colParam)
	{
		col = colParam;
	}



	public int getRow()
	{
		return row;
	}



	public int getCol()
	{
		return col;
	}


	public void catchemPowerUpStart()
	{
		// A slide in progress is finished at once so the rock is caught on its target, and the
		// jump wait restarts after the power-up ends.
		if (animationTime != -1) {
			transform.localPosition = finalPosition;
			animationTime = -1f;

			nextJumpTimer = 0f;
		}

		timeForCatchemPowerUp = GameManager.instance.settingGetPowerUpAction (PowerUp.PowerUpType.catchem) * 1.0f;
		jumpingRockImageCatch.gameObject.SetActive (true);
	}


	public void catchemPowerUpOver()
	{
		jumpingRockImageCatch.gameObject.SetActive (false);

		GameObject boardGameObject = GameObject.FindGameObjectWithTag ("BoardControllerPuzzle");
		BoardControllerPuzzle boardController = (BoardControllerPuzzle)boardGameObject.GetComponent (typeof(BoardControllerPuzzle));
		boardController.stopCatchemPowerUp ();
	}



	public bool isCatchemPowerUpActive()
    {
		return timeForCatchemPowerUp > 0;
	}



	public void setPause(bool pauseParam)
	{
		pause = pauseParam;

		// Only the bottom image is hidden while paused; unpausing during a slide restarts the
		// Default animator state.
		if (pause)
			jumpingRockImageBottom.gameObject.SetActive (false);
		else {
			jumpingRockImageBottom.gameObject.SetActive (true);

			if (animationTime != -1)
				jumpingRockAnimation.Play ("Default", 0, 0);
		}
	}
}
