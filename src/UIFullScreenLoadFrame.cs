/*
 * Full-screen loading frame that shows or hides its own GameObject and fills a tip label. Tip text
 * comes either at random from tipsList or from the caller, in which case it is drawn yellow. Both
 * Show overloads then run the onFinished listeners at once, with current set to this instance, and
 * only after that invoke the optional callback.
 */
using UnityEngine;

public class UIFullScreenLoadFrame : MonoBehaviour {

    /// <summary>
    /// Points at this frame only while its onFinished listeners execute; it is null otherwise.
    /// </summary>
    public static UIFullScreenLoadFrame current;

    public delegate void Callback();

    private bool _visible = false;
    public bool IsVisible
    {
        get
        {
            return _visible;
        }
    }

    public UILabel tipsLabel;

    public System.Collections.Generic.List<EventDelegate> onFinished = new System.Collections.Generic.List<EventDelegate>();

    /// <summary>
    /// 提示词列表
    /// </summary>
    public System.Collections.Generic.List<string> tipsList = new System.Collections.Generic.List<string>();

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// 给个回调是为了方便调试，如果设计的足够好的话，其实不需要这个
    /// </summary>
    /// <param name="visible"></param>
    /// <param name="callback"></param>
    public void Show(bool visible, Callback callback = null)
    {
        this.gameObject.SetActive(visible);
        _visible = visible;
        // A new random tip is picked on hide as well as on show.
        ShowRandomTip();
        current = this;
        EventDelegate.Execute(onFinished);
        current = null;
        if (callback != null)
        {
            callback();
        }
    }

    public void ShowRandomTip()
    {
        if (tipsList.Count <= 0 || tipsLabel == null)
        {
            return;
        }
        // The integer Random.Range excludes its maximum, so with 3 tips the index is 0, 1 or 2.
        int index = Random.Range(0, tipsList.Count);
        tipsLabel.text = tipsList[index];
    }

    public void Show(bool visible, string text, Callback callback = null)
    {
        this.gameObject.SetActive(visible);
        _visible = visible;
        tipsLabel.text = text;
        // ShowRandomTip changes only the text, so this yellow stays on the label after later
        // random tips.
        tipsLabel.color = Color.yellow;
        current = this;
        EventDelegate.Execute(onFinished);
        current = null;
        if (callback != null)
        {
            callback();
        }
    }
}
