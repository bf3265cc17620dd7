/*
 * Drives one on-board selector highlight, a UI Image whose RectTransform callers place, stretch,
 * pivot and rotate. init records the starting position that set_start_pos later restores, while
 * set_start_position replaces it. When selection ends, set_end_selector either tints the highlight
 * with the current level type's colour or destroys it. Every selector destroys itself when
 * BoardControllerPuzzle raises OnResetSelectors, and it never takes UI raycasts, so input reaches
 * whatever lies beneath.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoardControlSelector : MonoBehaviour, ICanvasRaycastFilter {
	private float pos_ini_x;
	private float pos_ini_y;
    private Color32 foundColor;
    private RectTransform rectTrans;
    private bool found;

    /// <summary>
    /// The reset handler is attached only while enabled, and it is also detached on destroy.
    /// </summary>
    private void OnEnable()
    {
        BoardControllerPuzzle.OnResetSelectors += destroySelector;
    }

    private void OnDisable()
    {
        BoardControllerPuzzle.OnResetSelectors -= destroySelector;
    }

    private void OnDestroy()
    {
        BoardControllerPuzzle.OnResetSelectors -= destroySelector;
    }

    private void Start()
    {
        // Any level type without its own case falls back to COLOR_BLUE.
        switch (GameManager.instance.levelGetLevelType(GameManager.instance.levelGetCurrentLevelID()))
        {
            case Level.LevelType.normal:
                foundColor = GameManager.COLOR_NORMAL;
                break;
            case Level.LevelType.rush:
                foundColor = GameManager.COLOR_RUSH;
                break;
            case Level.LevelType.shuffle:
                foundColor = GameManager.COLOR_SHUFFLE;
                break;
            case Level.LevelType.ghost:
                foundColor = GameManager.COLOR_GHOST;
                break;
            case Level.LevelType.arcade:
                foundColor = GameManager.COLOR_ARCADE;
                break;
            default:
                foundColor = GameManager.COLOR_BLUE;
                break;
        }

        // set_end_selector may run before Start, when foundColor is not yet chosen, so the found
        // state is re-applied here with the real colour.
        if (found)
        {
            GetComponent<Image>().color = foundColor;
        }
        else
        {
            GetComponent<Image>().color = GameManager.COLOR_BLUE;
        }
    }

    /// <summary>
    /// Records the current local position as the start position and scales the height to 0.8 while
    /// keeping the width.
    /// </summary>
    public void init(){
		rectTrans = gameObject.GetComponent<RectTransform>();
		transform.Rotate (0, 0, 0);
		rectTrans.pivot = new Vector2 (0.5f, 0.5f);
		pos_ini_x = rectTrans.localPosition.x;
		pos_ini_y = rectTrans.localPosition.y;
        set_adjust_tam(1f,0.8f);
    }

    /// <summary>
    /// A false result removes the selector entirely rather than recolouring it.
    /// </summary>
    public void set_end_selector(bool foundParam){
        found = foundParam;

        if (found){
            GetComponent<Image>().color = foundColor;
        }else{
            Destroy(gameObject);
        }
	}

	/// <summary>
	/// Rotation adds to the current angle, so two calls with 45 leave the selector at 90 degrees.
	/// </summary>
	public void set_rotation(float rotate){
		if (rectTrans == null)
			rectTrans = gameObject.GetComponent<RectTransform> ();
		
        set_adjust_pivot(0.5f,0.5f);
        rectTrans.localScale = new Vector2 (1f, 1f);
        transform.Rotate (0, 0, rotate);
	}

	public void set_negative_rotation(){
		if (rectTrans == null)
			rectTrans = gameObject.GetComponent<RectTransform> ();
				
		set_adjust_pivot (0.5f, 0.5f);
        rectTrans.localScale = new Vector2 (1f, 1f);
        // Subtracting the current z angle returns it to zero, for example 90 minus 90.
        transform.Rotate (0, 0, -transform.eulerAngles.z);
      }

    /// <summary>
    /// Only the width changes; the height is kept.
    /// </summary>
    public void set_long(float tam){
		if (rectTrans == null)
			rectTrans = gameObject.GetComponent<RectTransform>();
			
		Vector3 posIni = new Vector3 (rectTrans.localPosition.x, rectTrans.localPosition.y);
        rectTrans.sizeDelta = new Vector2 (tam, gameObject.GetComponent<RectTransform>().sizeDelta.y);
		rectTrans.localPosition = posIni;
	}

	public void set_adjust_tam(float x, float y){
		if (rectTrans == null)
			rectTrans = gameObject.GetComponent<RectTransform>();
		rectTrans.localScale = new Vector2 (x, y);
	}

	public void set_adjust_pos(float x, float y){
		if (rectTrans == null)
			rectTrans = gameObject.GetComponent<RectTransform>();
		// The offset is relative, so (10,5) moved by (2,-3) ends at (12,2).
		rectTrans.localPosition = new Vector2 (transform.localPosition.x + x, transform.localPosition.y + y);
	}

	public void set_start_pos(){
		if (rectTrans == null)
			rectTrans = gameObject.GetComponent<RectTransform>();
		rectTrans.localPosition = new Vector2 (pos_ini_x, pos_ini_y);
	}

	public void set_start_position(float posX, float posY){
		if (rectTrans == null)
			rectTrans = gameObject.GetComponent<RectTransform>();
		pos_ini_x = posX;
		pos_ini_y = posY;

		rectTrans.localPosition = new Vector2 (pos_ini_x, pos_ini_y);
	}

	public void set_adjust_pivot(float x, float y){
		if (rectTrans == null)
			rectTrans = gameObject.GetComponent<RectTransform>();

		// The local position is saved and written back so the pivot change alone does not move the
		// selector.
		Vector3 posIni = new Vector3 (rectTrans.localPosition.x, rectTrans.localPosition.y);
		rectTrans.pivot = new Vector2 (x, y);
		rectTrans.localPosition = posIni;
	}

	public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera) {
		// Always false, so clicks pass through to the board.
		return false;
	}


    private void destroySelector(){
        Destroy(gameObject);
    }

}
