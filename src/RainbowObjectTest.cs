/*
 * Draws a Bezier curve with four control points through a LineRenderer as a 32-point polyline.
 * Start places four handle transforms on a fixed curve, and Update copies their positions back
 * into the curve every frame, so moving a handle reshapes the line.
 */
using UnityEngine;

public class RainbowObjectTest : MonoBehaviour {


    public Bezier myBezier;
    float t = 0;
    public Transform p0;
    public Transform p1;
    public Transform p2;
    public Transform p3;

    LineRenderer lineRenderer = new LineRenderer();
    void Start()
    {
        lineRenderer = GetComponent<LineRenderer>();
        myBezier = new Bezier(new Vector3(0f, -5.25f, 0f), new Vector3(0f, 8.25f, 0f), new Vector3(0f, 4.75f, 0f), new Vector3(-5.25f, -1.75f, 0f));
        p0.position = myBezier.p0;
        p1.position = myBezier.p1;
        p2.position = myBezier.p2;
        p3.position = myBezier.p3;
    }

    void Update()
    {
        myBezier.p0 = p0.position;
        myBezier.p1 = p1.position;
        myBezier.p2 = p2.position;
        myBezier.p3 = p3.position;


        float curveCount = 32;
        lineRenderer.SetVertexCount((int)curveCount);

        for (int i = 0; i < curveCount; i++)
        {
            // t runs from 0 at i = 0 to 1 at i = 31, so both end points are drawn.
            float t = i / (curveCount - 1.0f);
            Vector3 position = myBezier.GetPointAtTime(t);
            lineRenderer.SetPosition(i, position);
        }
    }
}
