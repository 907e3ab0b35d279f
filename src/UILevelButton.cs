/*
 * Level-select button that shows a star count of zero to three and one of three beaker looks.
 * Clicks play a sound and run the onClick listeners while current points at this button. Drags and
 * presses are handed to the level-select camera so the map can scroll under a button. Start
 * applies the test values, so a button shows no stars and a normal beaker until a caller sets real
 * ones. The Test flags let the inspector reapply either value at runtime.
 */
using UnityEngine;
using System.Collections.Generic;

public class UILevelButton : MonoBehaviour
{
    /// <summary>
    /// Set to the clicked button only while its onClick listeners run.
    /// </summary>
    public static UILevelButton current;
	
    /// <summary>
    /// Optional; looked up in Start and toggled by SetBeakerState.
    /// </summary>
    private UIButtonScale ButtonScaleComp;

    public LevelAndScoreRecordsManager.LevelRecord levelRecord;
	
    public int Level;

    public int Zone;
	
	public GameObject NoStars;
	
	public GameObject OneStar;
	
	public GameObject TwoStars;
	
	public GameObject ThreeStars;

    public GameObject NormalBeaker;
    public GameObject CurrentLevelBeaker;
    public GameObject DimBeaker;

    public UILabel Label;
    public UILabel DebugLabel;
    public bool TestSetStarts = false;
    public int TestSetStarsValue = 0;
	
    public bool TestBeakerState = false;
    public BeakerState TestBeakerStateValue = BeakerState.Normal;

    public UILevelSelectCameraDrag DragCamera;

    public enum BeakerState
    {
        Normal,
        Lit,
        Dim
    }
	
    public List<EventDelegate> onClick = new List<EventDelegate>();

    [SoundGroup]
    public string clickSG = "[None]";

    /// <summary>
    /// The name of the scene load when this button is clicked
    /// </summary>
    public string SceneName = "NameOfSceneToLoad";

    void OnClick()
    {
        // OnClick checks no beaker state, so a dim button still runs its listeners.
        current = this;
        AudioManager.PlaySound(clickSG);
        EventDelegate.Execute(onClick);
        current = null;
    }

	// Use this for initialization
	void Start ()
    {
        ButtonScaleComp = GetComponent<UIButtonScale>();
        // Uses the test values as the initial display, which by default means no stars and a
        // normal beaker.
        SetStars(TestSetStarsValue);
        SetBeakerState(TestBeakerStateValue);
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (TestSetStarts)
        {
            // Each flag is cleared after one use, so a tick reapplies its value once.
            TestSetStarts = false;
            SetStars(TestSetStarsValue);
        }
        if (TestBeakerState)
        {
            TestBeakerState = false;
            SetBeakerState(TestBeakerStateValue);
        }
	}

    /// <summary>
    /// Sets the beaker state.
    /// If lit, the button will be disabled, and 
    /// the beaker parent will play an animation flashing the beaker
    /// </summary>
    /// <param name="state">State.</param>
    public void SetBeakerState(BeakerState state)
    {
        // All three are turned off first, so exactly one beaker ends up visible for each enum
        // value.
        NormalBeaker.SetActive(false);
        CurrentLevelBeaker.SetActive(false);
        DimBeaker.SetActive(false);
        switch (state)
        {
            case BeakerState.Normal:
                NormalBeaker.SetActive(true);
                if (ButtonScaleComp != null)
                {
                    ButtonScaleComp.enabled = true;
                }
                break;
            case BeakerState.Dim:
                DimBeaker.SetActive(true);
                if (ButtonScaleComp != null)
                {
                    // Dim turns off the button's scale feedback, while Normal and Lit turn it back
                    // on.
                    ButtonScaleComp.enabled = false;
                }
                break;
            case BeakerState.Lit:
                CurrentLevelBeaker.SetActive(true);
                if (ButtonScaleComp != null)
                {
                    ButtonScaleComp.enabled = true;
                }
                break;
        }
    }

    /// <summary>
    /// Sets the count of stars on top of this button
    /// </summary>
    /// <param name="count"></param>
    public void SetStars(int count)
    {
		NoStars.SetActive(false);
		OneStar.SetActive(false);
		TwoStars.SetActive(false);
		ThreeStars.SetActive(false);
		// Any count other than 1 to 3 falls through to NoStars; for example, 4 or -1 both show no
		// stars.
		if (count == 3)
        {
			ThreeStars.SetActive(true);
        }
		else if (count == 2)
        {
			TwoStars.SetActive(true);
        }
		else if (count == 1)
        {
			OneStar.SetActive(true);
        }
		else
        {
			NoStars.SetActive(true);
        }
    }

    /// <summary>
    /// 拖动关卡按钮时，传递拖动信息给关卡相机图片。
    /// </summary>
    /// <param name="delta"></param>
    public void OnDrag(Vector2 delta)
    {
        // Requires DragCamera to be assigned; the drag delta is passed on unchanged.
        DragCamera.OnDrag(delta);
    }

    public void OnPress(bool isPressed)
    {
        // Passes the press state on as well, so the camera sees the start and end of a drag that
        // begins on a button.
        DragCamera.OnPress(isPressed);
    }
}
