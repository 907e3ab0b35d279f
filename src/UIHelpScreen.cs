/*
 * Pages through a help panel: Start wires the three buttons to Next, Previous and Close, shows
 * page 0, then hides the panel until Show brings it back at the first page. Each page move clamps
 * the index and calls UpdateView, which shows only the current page.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIHelpScreen : MonoBehaviour
{
    public UIHelpScreen Instance;

    public UIMeshButton close;
    public UIMeshButton forward;
    public UIMeshButton back;

    public int pageIndex = 0;
    public List<GameObject> pages = new List<GameObject>();

    public List<EventDelegate> onClosed = new List<EventDelegate>();

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        EventDelegate.Add(forward.onClick, Next);
        EventDelegate.Add(back.onClick, Previous);
        EventDelegate.Add(close.onClick, Close);

        pageIndex = 0;
        UpdateView();

        // The panel must start active so Start runs and wires the buttons once; it is hidden only
        // afterwards.
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Show()
    {
        gameObject.SetActive(true);
        pageIndex = 0;
        UpdateView();
    }
    
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Next()
    {
        pageIndex++;
        // With 3 pages the last index is 2, so pressing forward on page 2 keeps it at 2.
        if (pageIndex >= pages.Count-1)
        {
            pageIndex = pages.Count-1;
        }
        UpdateView();
    }

    public void Previous()
    {
        pageIndex--;
        if (pageIndex <= 0)
        {
            pageIndex = 0;
        }
        UpdateView();
    }

    public void Close()
    {
        // Listeners run while the panel is still active, before Hide deactivates it.
        EventDelegate.Execute(onClosed);
        Hide();
    }

    public void UpdateView()
    {
        // Back is hidden on the first page and forward on the last, so the buttons show only where
        // a move is possible.
        back.gameObject.SetActive(pageIndex != 0);
        forward.gameObject.SetActive(pageIndex != pages.Count-1);

        for (int i=0; i<pages.Count; ++i)
        {
            pages[i].gameObject.SetActive(i == pageIndex);
        }

    }
}
