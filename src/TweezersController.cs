/*
 * Each frame while the tool is selected, this code tests whether the tool tip lies inside one of
 * the target rectangles. It starts the action animation, particles and sound when the tip enters a
 * rectangle, and stops them when the tip leaves. While the tip is inside, a forward ray from it
 * hides the first brow hair it hits that belongs to that target. On exit or deselection it checks
 * both brow groups on the main camera's SpaSalonController and plays a cue if no hair is active.
 * Select and deselect share that controller's blink counter, so blinking resumes only when the
 * counter falls back to zero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TweezersController : MonoBehaviour
{
    public List<GameObject> targets;
    public Animator toolAnimator;
    public ParticleSystem particles;
    public bool isInActiveZone;
    public GameObject toolTip;
    public bool isSelected;
    /// <summary>
    /// Buffer that GetWorldCorners fills in the order bottom-left, top-left, top-right,
    /// bottom-right; it is allocated once in Start and refilled on each call.
    /// </summary>
    Vector3[] corners;
    /// <summary>
    /// Position in targets of the rectangle the tip entered; it means something only while
    /// isInActiveZone is true.
    /// </summary>
    int targetIndex;
    public Texture2D clearTexture;
    public Texture2D brush;
    void Start()
    {
        corners = new Vector3[4];
    }
    void Update()
    {
        if (isSelected)
        {
            if (!isInActiveZone)
            {
                for (int i = 0; i < targets.Count; i++)
                {
                    targets[i].GetComponent<RectTransform>().GetWorldCorners(corners);
                    // Unmirrored rectangle: x must lie between the left and right corners, e.g.
                    // corners at x 2 and 6 with the tip at x 4 passes; the first matching target
                    // wins.
                    if (toolTip.transform.position.x > corners[0].x && toolTip.transform.position.x < corners[3].x
                       && toolTip.transform.position.y < corners[1].y && toolTip.transform.position.y > corners[0].y)
                    {
                        isInActiveZone = true;
                        targetIndex = i;
                        OnEnterActveZone(i);
                        break;
                    }
                    else if (toolTip.transform.position.x < corners[0].x && toolTip.transform.position.x > corners[3].x
                         && toolTip.transform.position.y < corners[1].y && toolTip.transform.position.y > corners[0].y)
                    {
                        // A rectangle mirrored on x puts corners[0] right of corners[3], e.g. at 6
                        // and 2, so the x test is reversed.
                        isInActiveZone = true;
                        targetIndex = i;
                        OnEnterActveZone(i);
                        break;
                    }

                }
            }
            if (isInActiveZone)
            {
                targets[targetIndex].GetComponent<RectTransform>().GetWorldCorners(corners);
                // The leave test follows the rectangle: an unmirrored one is checked as in the
                // first search test, a mirrored one (corner 0 right of corner 3) as in the second.
                if (corners[0].x < corners[3].x)
                {
                    if (!(toolTip.transform.position.x > corners[0].x && toolTip.transform.position.x < corners[3].x
                       && toolTip.transform.position.y < corners[1].y && toolTip.transform.position.y > corners[0].y))
                    {
                        OnLeaveActiveZone();
                    }
                }
                else
                {
                    if (!(toolTip.transform.position.x < corners[0].x && toolTip.transform.position.x > corners[3].x
                       && toolTip.transform.position.y < corners[1].y && toolTip.transform.position.y > corners[0].y))
                    {
                        OnLeaveActiveZone();
                    }
                }

            }
            if (isInActiveZone)
            {
                var target = targets[targetIndex].transform;
                RaycastHit hit = new RaycastHit();
                Ray ray = new Ray(toolTip.transform.position, Vector3.forward);
                // Only the first collider along +z from the tip counts, so a hair behind another
                // collider is not reached this frame.
                Physics.Raycast(ray, out hit);
                if (hit.collider != null)
                {
                    // The hair must be tagged Brow and have the current target as its grandparent,
                    // so hits on the other brow are ignored.
                    if (hit.collider.gameObject.tag == "Brow" && hit.collider.gameObject.transform.parent.parent == target)
                    {
                        // Deactivating the hair makes activeInHierarchy false, which the all-clear
                        // check counts as plucked.
                        hit.collider.gameObject.SetActive(false);
                    }

                }

            }

        }
    }

    void OnEnterActveZone(int index)
    {
        toolAnimator.Play("TweezersAction");
        particles.Play();
        SoundManager.Instance.PlaySound("scissors");

    }

    void OnLeaveActiveZone()
    {
        isInActiveZone = false;
        toolAnimator.Play("Idle");
        particles.Stop();
        SoundManager.Instance.StopSound("scissors");
        // Check if all brows are clear
        bool allClear = true;
        // Both brows are indexed with the first brow's child count, so the second brow needs at
        // least as many children or GetChild throws.
        for (int i = 0; i < Camera.main.GetComponent<SpaSalonController>().fuzzyBrow1.transform.childCount; i++)
        {
            if (Camera.main.GetComponent<SpaSalonController>().fuzzyBrow1.transform.GetChild(i).gameObject.activeInHierarchy)
            {
                allClear = false;
            }
            if (Camera.main.GetComponent<SpaSalonController>().fuzzyBrow2.transform.GetChild(i).gameObject.activeInHierarchy)
            {
                allClear = false;
            }
        }
        // The cue plays on every exit while both brows are clear, not only the first time.
        if (allClear)
        {
            SoundManager.Instance.PlaySound("brows!");

        }
    }

    public void OnToolSelected()
    {
        isSelected = true;
        // The counter lets several selected tools hold the blink pause together; each select must
        // be paired with a deselect.
        Camera.main.GetComponent<SpaSalonController>().canBlink = false;
        Camera.main.GetComponent<SpaSalonController>().blinkCounter++;
    }
    public void OnToolDeselected()
    {
        isSelected = false;
        isInActiveZone = false;
        toolAnimator.Play("Idle");
        particles.Stop();
        SoundManager.Instance.StopSound("scissors");
        // Check if all brows are clear
        bool allClear = true;
        for (int i = 0; i < Camera.main.GetComponent<SpaSalonController>().fuzzyBrow1.transform.childCount; i++)
        {
            if (Camera.main.GetComponent<SpaSalonController>().fuzzyBrow1.transform.GetChild(i).gameObject.activeInHierarchy)
            {
                allClear = false;
            }
            if (Camera.main.GetComponent<SpaSalonController>().fuzzyBrow2.transform.GetChild(i).gameObject.activeInHierarchy)
            {
                allClear = false;
            }
        }
        if (allClear)
        {
            SoundManager.Instance.PlaySound("brows!");

        }

        // canBlink is restored only when the last holder releases the counter.
        Camera.main.GetComponent<SpaSalonController>().blinkCounter--;
        if (Camera.main.GetComponent<SpaSalonController>().blinkCounter == 0)
        {
            Camera.main.GetComponent<SpaSalonController>().canBlink = true;
        }
    }

    public void OnSwipe()
    {
        isSelected = false;
        isInActiveZone = false;
        toolAnimator.Play("Idle");
        particles.Stop();
        SoundManager.Instance.StopSound("scissors");
        // Unlike deselection, this re-enables blinking directly and leaves blinkCounter unchanged.
        Camera.main.GetComponent<SpaSalonController>().canBlink = true;
    }
}
