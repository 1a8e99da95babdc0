/*
 * Handles cucumber slices that the player drags onto the two eyes. A spawner instance owns the eye
 * targets, the two slice objects and the shared eye1Covered and eye2Covered flags, and each slice
 * points back to it through spawner. OnSpawnCucumber on the spawner activates the first inactive
 * slice in a selected state and stops blinking. The slice's Update then snaps it onto a free eye
 * in range and locks its ToolController, and OnDeselection hides a slice, clears the flags it set
 * and reopens the eyes. Releasing the spawner forwards OnMouseUp to any active slice before
 * clearing every flag, and Reset returns both slices to where they started.
 */
using UnityEngine;

public class CucumberController : MonoBehaviour
{
    /// <summary>
    /// True on the object that spawns and tracks slices and false on the slices themselves; most
    /// methods branch on it.
    /// </summary>
    public bool isSpawner;
    public bool isSelected;
    public float targetActiveRange = 0.5f;
    public GameObject cucumber1;
    public GameObject cucumber2;
    public GameObject targetEye1;
    public GameObject targetEye2;
    /// <summary>
    /// On the spawner these flags record which eyes any slice has taken. On a slice they record
    /// only the eye that slice took, which lets OnDeselection release just that one.
    /// </summary>
    public bool eye1Covered;
    public bool eye2Covered;
    public CucumberController spawner;

    void Start()
    {
        
    }

    void Update()
    {
        if (isSelected)
        {
            // Only a slice moves and snaps; the spawner never runs this check.
            if (!isSpawner)
            {
                Vector3 eye1Position = spawner.targetEye1.transform.position;
                Vector3 eye2Position = spawner.targetEye2.transform.position;

                // The gaps are measured separately on x and y, which gives a square capture zone
                // of half-width targetActiveRange around each eye.
                float eye1Dist_x = Mathf.Abs(eye1Position.x - transform.position.x);
                float eye1Dist_y = Mathf.Abs(eye1Position.y - transform.position.y);

                float eye2Dist_x = Mathf.Abs(eye2Position.x - transform.position.x);
                float eye2Dist_y = Mathf.Abs(eye2Position.y - transform.position.y);

                // With both eyes free, either eye can be taken. Otherwise eye1 is tried when it is
                // free, and the last branch tests eye2 whenever eye1 is taken.
                if (!spawner.eye1Covered && !spawner.eye2Covered)
                {
                    bool inEye1Range = false;
                    bool inEye2Range = false;


                    if (eye1Dist_x <= targetActiveRange && eye1Dist_y <= targetActiveRange)
                    {
                        inEye1Range = true;
                    }

                    if (eye2Dist_x <= targetActiveRange && eye2Dist_y <= targetActiveRange)
                    {
                        inEye2Range = true;
                    }

                    if (inEye1Range && inEye2Range)
                    {
                        // When both eyes are in range, only the x gaps decide. With range 0.5,
                        // gaps of 0.3 to eye1 and 0.4 to eye2 pick eye1, and equal gaps go to
                        // eye2.
                        if (eye1Dist_x < eye2Dist_x)
                        {
                            //close to eye1, set eye1 covered
                            isSelected = false;

                            // Clearing isSelected first stops this check on later frames, so a
                            // slice snaps only once; only z is kept from its own position.
                            spawner.eye1Covered = true;
                            eye1Covered = true;
                            gameObject.GetComponent<ToolController>().OnLockOnPosition();

                            transform.position = new Vector3(eye1Position.x, eye1Position.y, transform.position.z);
                        }
                        else
                        {
                            //close to eye2, set eye2 covered
                            isSelected = false;

                            spawner.eye2Covered = true;
                            eye2Covered = true;
                            gameObject.GetComponent<ToolController>().OnLockOnPosition();
                            this.transform.position = new Vector3(eye2Position.x, eye2Position.y, transform.position.z);
                        }

                    }
                    else if (inEye1Range && !inEye2Range)
                    {
                        isSelected = false;
                        spawner.eye1Covered = true;
                        eye1Covered = true;
                        gameObject.GetComponent<ToolController>().OnLockOnPosition();

                        transform.position = new Vector3(eye1Position.x, eye1Position.y, transform.position.z);
                    }
                    else if (!inEye1Range && inEye2Range)
                    {
                        isSelected = false;
                        spawner.eye2Covered = true;
                        eye2Covered = true;
                        gameObject.GetComponent<ToolController>().OnLockOnPosition();
                        this.transform.position = new Vector3(eye2Position.x, eye2Position.y, transform.position.z);
                    }
                    else
                    {
                        //not coverd
                    }


                }
                else if (!spawner.eye1Covered)
                {
                    if (eye1Dist_x <= targetActiveRange && eye1Dist_y <= targetActiveRange)
                    {
                        isSelected = false;

                        spawner.eye1Covered = true;
                        eye1Covered = true;
                        gameObject.GetComponent<ToolController>().OnLockOnPosition();

                        transform.position = new Vector3(eye1Position.x, eye1Position.y, transform.position.z);
                    }
                }
                else
                {
                    if (eye2Dist_x <= targetActiveRange && eye2Dist_y <= targetActiveRange)
                    {
                        isSelected = false;

                        spawner.eye2Covered = true;
                        eye2Covered = true;
                        gameObject.GetComponent<ToolController>().OnLockOnPosition();
                        this.transform.position = new Vector3(eye2Position.x, eye2Position.y, transform.position.z);
                    }
                }

                // This runs in the same frame even if the slice has just snapped, because
                // isSelected was tested only once at the top.
                if (Input.GetMouseButtonUp(0))
                {
                    gameObject.SendMessage("OnMouseUp");
                }
            }
        }
    }

    public void OnSpawnCucumber()
    {
        // Uses the first inactive slice, then the second; when both are already active the call
        // does nothing.
        if (cucumber1.activeInHierarchy == false)
        {
            cucumber1.SetActive(true);
            // The new slice starts selected, so its own Update begins testing the eye gaps at
            // once.
            cucumber1.GetComponent<CucumberController>().isSelected = true;
            cucumber1.GetComponent<ToolController>().selected = true;

            // Each spawned slice adds one to blinkCounter; a slice's OnDeselection later sets it
            // straight to zero once no eye is covered.
            Camera.main.GetComponent<SpaSalonController>().canBlink = false;
            Camera.main.GetComponent<SpaSalonController>().blinkCounter++;
        }
        else
        {
            if (cucumber2.activeInHierarchy == false)
            {
                cucumber2.SetActive(true);
                cucumber2.GetComponent<CucumberController>().isSelected = true;
                cucumber2.GetComponent<ToolController>().selected = true;

                Camera.main.GetComponent<SpaSalonController>().blinkCounter++;
                Camera.main.GetComponent<SpaSalonController>().canBlink = false;
            }
        }
    }

    public void SpawnCucumber()
    {
        isSelected = false;
    }

    public void OnInteraction()
    {
        //cucumber slice cover the eyes
    }

    public void OnDeselection()
    {
        if (isSpawner == false)
        {

            // A slice that is still selected was released before it snapped to an eye.
            if (isSelected)
            {
                //deselect at the middle of interaction -> means hasn't locked into the eyes
                isSelected = false;

                gameObject.SetActive(false);
                gameObject.GetComponent<ToolController>().selected = false;

                //eyes is not covered
                if (spawner.eye1Covered == false && spawner.eye2Covered == false)
                {
                    Camera.main.GetComponent<SpaSalonController>().eyeClosedLeft.SetActive(false);
                    Camera.main.GetComponent<SpaSalonController>().eyeClosedRight.SetActive(false);
                    Camera.main.GetComponent<SpaSalonController>().eyeOpenLeft.SetActive(true);
                    Camera.main.GetComponent<SpaSalonController>().eyeOpenRight.SetActive(true);

                    Camera.main.GetComponent<SpaSalonController>().eyesShut = false;
                }

                // Releases only the eye this slice took. A slice that never snapped has both local
                // flags false, so the spawner flags stay as they are.
                if (eye1Covered)
                {
                    spawner.eye1Covered = false;
                }

                if (eye2Covered)
                {
                    spawner.eye2Covered = false;
                }

                eye1Covered = false;
                eye2Covered = false;

            }
            else
            {
                // A slice that is neither selected nor locked falls through this branch unchanged.
                if (gameObject.GetComponent<ToolController>().isOnLockPosition)
                {
                    //complete interaction
                    gameObject.SetActive(false);
                    gameObject.GetComponent<ToolController>().selected = false;
                    gameObject.GetComponent<ToolController>().isOnLockPosition = false;

                    //eyes is not covered
                    if (spawner.eye1Covered == false || spawner.eye2Covered == false)
                    {
                        Camera.main.GetComponent<SpaSalonController>().eyeClosedLeft.SetActive(false);
                        Camera.main.GetComponent<SpaSalonController>().eyeClosedRight.SetActive(false);
                        Camera.main.GetComponent<SpaSalonController>().eyeOpenLeft.SetActive(true);
                        Camera.main.GetComponent<SpaSalonController>().eyeOpenRight.SetActive(true);

                        Camera.main.GetComponent<SpaSalonController>().eyesShut = false;

                        SoundManager.Instance.PlaySound("action");
                    }

                    if (eye1Covered)
                    {
                        spawner.eye1Covered = false;
                    }

                    if (eye2Covered)
                    {
                        spawner.eye2Covered = false;
                    }

                    eye1Covered = false;
                    eye2Covered = false;
                }
            }
        }

        if (isSpawner)
        {
            //if depecated before release, clear current opened interaction

            if(cucumber1.activeInHierarchy)
            {
                // Sends OnMouseUp to each active slice so it runs its own release handling before
                // the flags below are wiped.
                cucumber1.GetComponent<CucumberController>().PassMessage();
            }

            if (cucumber2.activeInHierarchy)
            {
                cucumber2.GetComponent<CucumberController>().PassMessage();
            }

            eye1Covered = false;
            eye2Covered = false;

            cucumber1.GetComponent<CucumberController>().isSelected = false;
            cucumber1.GetComponent<CucumberController>().eye1Covered = false;
            cucumber1.GetComponent<CucumberController>().eye2Covered = false;

            cucumber2.GetComponent<CucumberController>().isSelected = false;
            cucumber2.GetComponent<CucumberController>().eye1Covered = false;
            cucumber2.GetComponent<CucumberController>().eye2Covered = false;
        }

        // Only a slice release resets the counter, and only when no eye remains covered; it sets
        // the counter to zero instead of counting down.
        if (isSpawner == false && spawner.eye1Covered == false && spawner.eye2Covered == false)
        {
            Camera.main.GetComponent<SpaSalonController>().blinkCounter = 0;
            Camera.main.GetComponent<SpaSalonController>().canBlink = true;
        }
    }

    public void Reset()
    {
        // Reset works only on the spawner and does nothing on a slice. It clears every flag, moves
        // both slices back to their ToolController initialPosition, hides them and lets the eyes
        // blink.
        if (isSpawner)
        {
            //if depecated before release, clear current opened interaction
            eye1Covered = false;
            eye2Covered = false;

            cucumber1.GetComponent<CucumberController>().isSelected = false;
            cucumber1.GetComponent<CucumberController>().eye1Covered = false;
            cucumber1.GetComponent<CucumberController>().eye2Covered = false;

            cucumber2.GetComponent<CucumberController>().isSelected = false;
            cucumber2.GetComponent<CucumberController>().eye1Covered = false;
            cucumber2.GetComponent<CucumberController>().eye2Covered = false;

            //reset cucumbers
            cucumber1.gameObject.GetComponent<RectTransform>().anchoredPosition3D = cucumber1.GetComponent<ToolController>().initialPosition;
            cucumber2.gameObject.GetComponent<RectTransform>().anchoredPosition3D = cucumber2.GetComponent<ToolController>().initialPosition;

            cucumber1.GetComponent<ToolController>().selected = false;
            cucumber1.GetComponent<ToolController>().isOnLockPosition = false;

            cucumber2.GetComponent<ToolController>().selected = false;
            cucumber2.GetComponent<ToolController>().isOnLockPosition = false;

            cucumber1.SetActive(false);
            cucumber2.SetActive(false);

            Camera.main.GetComponent<SpaSalonController>().eyesShut = false;
            Camera.main.GetComponent<SpaSalonController>().canBlink = true;
        }
    }

    public void PassMessage()
    {
        // Lets the spawner trigger a slice's OnMouseUp handlers through a direct method call.
        gameObject.SendMessage("OnMouseUp");
    }
}
