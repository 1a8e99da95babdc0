/*
 * Erases target textures with the tool tip, but only while the tip is inside one of the target
 * rectangles. While the tool is selected, Update finds the first target whose world rectangle
 * contains the tip and remembers its index. It then enables clear circle drawing on every target,
 * with the tip as ray source. On each later frame it re-tests that same target and turns drawing
 * off once the tip leaves. OnToolSelected and OnToolDeselected switch the whole check on and off.
 */
using System.Collections.Generic;
using UnityEngine;
using AdvancedMobilePaint;


public class CircleRemoverTool : MonoBehaviour
{
    public List<GameObject> targets;
    public bool isInActiveZone;
    public GameObject toolTip;
    public bool isSelected;

    /// <summary>
    /// Filled by GetWorldCorners in the order bottom-left, top-left, top-right, bottom-right. It is
    /// allocated once in Start and reused every frame.
    /// </summary>
    private Vector3 [] corners;
    /// <summary>
    /// The index into targets of the rectangle that turned drawing on; it is meaningful only while
    /// isInActiveZone is true.
    /// </summary>
    private int targetIndex;


    void Start()
    {
        corners = new Vector3[4];
    }

    void Update()
    {

        if (isSelected)
        {
            if (isInActiveZone == false)
            {
                for (int i=0;i<targets.Count;i++)
                {
                    targets[i].GetComponent<RectTransform>().GetWorldCorners(corners);

                    if (toolTip.transform.position.x > corners[0].x && toolTip.transform.position.x < corners[3].x && toolTip.transform.position.y < corners[1].y && toolTip.transform.position.y > corners[0].y)
                    {
                        isInActiveZone = true;
                        targetIndex = i;
                        OnEnterActveZone();
                        break;
                    }  
                    
                    // Runs the same test for a target mirrored on x, whose bottom-left corner lies
                    // to the right of its bottom-right one. With those corners at x 3 and x 1, a
                    // tip at x 2 passes here but fails the test above.
                    if (toolTip.transform.position.x < corners[0].x && toolTip.transform.position.x > corners[3].x && toolTip.transform.position.y < corners[1].y && toolTip.transform.position.y > corners[0].y)
                    {
                        isInActiveZone = true;
                        targetIndex = i;
                        OnEnterActveZone();
                        break;
                    }
                }


            }

            if (isInActiveZone)
            {
                //check active by position
                targets[targetIndex].GetComponent<RectTransform>().GetWorldCorners(corners);

                // A normal rectangle is re-tested with the first test of the search loop and one
                // mirrored on x, whose corner 0 lies right of corner 3, with the second.
                if (corners[0].x < corners[3].x)
                {
                    if (toolTip.transform.position.x > corners[0].x && toolTip.transform.position.x < corners[3].x && toolTip.transform.position.y < corners[1].y && toolTip.transform.position.y > corners[0].y)
                    {
                        //still active
                    }
                    else
                    {
                        OnLeaveActiveZone();
                    }
                }
                else
                {
                    if (toolTip.transform.position.x < corners[0].x && toolTip.transform.position.x > corners[3].x && toolTip.transform.position.y < corners[1].y && toolTip.transform.position.y > corners[0].y)
                    {
                        //still active
                    }
                    else
                    {
                        OnLeaveActiveZone();
                    }
                }
            }
        }
    }

    private void OnEnterActveZone()
    {
        for(int i=0;i<targets.Count;i++)
        {
            // Every target gets the same size-32 circle painting Color.clear with no pattern
            // texture, so whichever target the tip is over gets drawn on.
            targets[i].GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().SetVectorBrush(AdvancedMobilePaint.VectorBrush.Circle, 32, Color.clear, null, false,true, false, false);
            targets[i].GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().drawMode = AdvancedMobilePaint.DrawMode.Default;

            targets[i].GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().useAlternativeRay = true;
            targets[i].GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().raySource = toolTip.transform;

            targets[i].GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().drawEnabled = true;
        }
    }

    private void OnLeaveActiveZone()
    {
        isInActiveZone = false;
        for (int i = 0; i < targets.Count; i++)
        {
            // Only drawEnabled is turned off; the brush and ray settings stay until the next entry
            // overwrites them.
            targets[i].GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().drawEnabled = false;
        }
    }

    public void OnToolSelected()
    {
        isSelected = true;
    }

    public void OnToolDeselected()
    {
        isSelected = false;
        isInActiveZone = false;
        for (int i = 0; i < targets.Count; i++)
        {
            targets[i].GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().drawEnabled = false;
        }


    }
}
