/*
 * Turns horizontal drags into a looping flipbook. Each drag event steps an index through frameGOs,
 * shows only that object, and plays a click sound when the index changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class UISuperGummyScrollWheel : MonoBehaviour
{

    public bool dragEnabled = true;
    public float value = 0; // positive is clockwise, negative is counter-clockwise
    public float delta = 0;

    public List<GameObject> frameGOs = new List<GameObject>();
    public float framePerUnit = 2;
    public bool skipFrames = false;

    int frameIndex = 0;

    [SoundGroup]
    public string scrollClicks = "[None]";

    void setFrame(int index)
    {
        for (int i = 0; i < frameGOs.Count; ++i)
        {
            frameGOs[i].SetActive(i == index);
        }
    }

    void Start()
    {
        setFrame(0);
    }

    void Update()
    {
    }

    void OnDragStart()
    {
        delta = 0;
    }

    void OnDrag(Vector2 delta)
    {
        this.delta = delta.x;
        // Subtracts the drag, so a rightward drag lowers value.
        value -= delta.x;

        int prevFrameIndex = frameIndex;

        // Without skipFrames the loop runs at most once per event. With skipFrames it steps once
        // per framePerUnit of drag, rounded up: a delta of 5 with framePerUnit 2 gives 3 steps. A
        // delta of zero gives no steps.
        for (float sign = 0; sign < Mathf.Abs(this.delta); sign += framePerUnit)
        {
            if (this.delta > 0) frameIndex++;
            if (this.delta < 0) frameIndex--;
            // Wraps the index at both ends so the frames loop in either direction.
            if (frameIndex < 0) frameIndex = frameGOs.Count - 1;
            if (frameIndex > frameGOs.Count - 1) frameIndex = 0;

            if (!skipFrames) break;
        }

        if (prevFrameIndex != frameIndex)
        {
            AudioManager.PlaySound(scrollClicks);
        }

        setFrame(frameIndex);
    }
}
