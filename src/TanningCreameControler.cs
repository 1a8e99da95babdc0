/*
 * Runs a tanning-cream tool in two stages. OnSelected resets the target's paint layer to
 * clearTexture under mask, sets a circle brush in color with area lock and threshold on, shows
 * hintObject and a tutorial pointer, and hides this object's first two children. OnStartedPainting
 * then hides the hint and enables drawing. Update ends the session on the first mouse release
 * after painting has begun. OnDeselected restores the children, stops drawing and reports the
 * parent tool's container index to SpaSalonController.
 */
using UnityEngine;

public class TanningCreameControler : MonoBehaviour
{
    public GameObject targetObject;
    public GameObject hintObject;
    public Texture2D mask;

    public Color color;
    public bool isSelected;

    public Texture2D clearTexture;

    public bool isPainting;

    void Start ()
    {
        // Only the mask is applied at start; the drawing texture and the area lock mask are set up
        // when the tool is selected.
        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().SetDrawingMask(mask);
    }

    /// <summary>
    /// Repeats the reset steps at the top of OnSelected, without setting the brush or the lock and
    /// threshold flags.
    /// </summary>
    void Setup ()
    {
        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().SetDrawingTexture(clearTexture);
        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().SetDrawingMask(mask);
        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().CreateAreaLockMask(256, 256);
    }

    void Update ()
    {
        // Both flags must be set, so a mouse release before OnStartedPainting does not end the
        // session.
        if(isSelected && isPainting && Input.GetMouseButtonUp(0))
        {
            OnDeselected();
        }
    }

    public void OnSelected()
    {
        Debug.Log("RESET TANNING OBJECT");

        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().SetDrawingTexture(clearTexture);
        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().SetDrawingMask(mask);
        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().CreateAreaLockMask(256, 256);

        isSelected = true;
        hintObject.SetActive(true);
        this.transform.GetChild(0).gameObject.SetActive(false);
        this.transform.GetChild(1).gameObject.SetActive(false);
        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().SetDrawingTexture(clearTexture);
        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().SetDrawingMask(mask);
        // The brush is set between the texture reset and the rebuild of the area lock mask, and
        // useLockArea is turned on only after that mask exists.
        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().SetVectorBrush(AdvancedMobilePaint.VectorBrush.Circle, 32, color, null, false, false, true, false);
        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().CreateAreaLockMask(256, 256);
        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().useLockArea = true;
        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().useThreshold = true;
        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().brushMode = AdvancedMobilePaint.BrushProperties.Default;
        // drawEnabled is left off here; drawing only starts in OnStartedPainting.
        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().drawMode = AdvancedMobilePaint.DrawMode.Default;

        Camera.main.GetComponent<SpaSalonController>().tutorialPointer.SetActive(true);
        Camera.main.GetComponent<SpaSalonController>().tutorialPointer.GetComponent<Animator>().Play("TanningCreme");
        Camera.main.GetComponent<SpaSalonController>().activeTool = this.gameObject;
    }

    public void OnDeselected()
    {
        isSelected = false;
        isPainting = false;
        this.transform.GetChild(0).gameObject.SetActive(true);
        this.transform.GetChild(1).gameObject.SetActive(true);
        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().drawEnabled = false;
        // Reads toolIndexInContainer from a ToolController on the parent object, so this component
        // has to sit under one.
        Camera.main.GetComponent<SpaSalonController>().OnToolDeselection(this.transform.parent.gameObject.GetComponent<ToolController>().toolIndexInContainer);
        // Pairs with the increment in OnStartedPainting; blinking resumes only when no other tool
        // still holds the shared counter above zero.
        Camera.main.GetComponent<SpaSalonController>().blinkCounter--;
        if (Camera.main.GetComponent<SpaSalonController>().blinkCounter == 0)
        {
            Camera.main.GetComponent<SpaSalonController>().canBlink = true;
        }
        Camera.main.GetComponent<SpaSalonController>().tutorialPointer.SetActive(false);
    }

    public void OnStartedPainting()
    {
        hintObject.SetActive(false);
        isPainting = true;
        // Clearing the hint's selected flag stops its ToolController.Update from moving it after
        // it is hidden.
        hintObject.GetComponent<ToolController>().selected = false;
        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().drawEnabled = true;
        Camera.main.GetComponent<SpaSalonController>().canBlink = false;
        Camera.main.GetComponent<SpaSalonController>().blinkCounter++;
        Camera.main.GetComponent<SpaSalonController>().tutorialPointer.SetActive(false);
    }
}
