/*
 * Paints a pattern texture onto a face while the brush tip is dragged, and keeps the eyes shut
 * meanwhile. OnSelected points the target's AdvancedMobilePaint at brushTip as its ray source,
 * enables drawing and stops blinking. Releasing the mouse makes Update call OnDeselected, which
 * runs OnSwap to stop drawing, plays a sound chosen by scene name and lets the eyes blink again.
 * The code shares blinkCounter on the camera's SpaSalonController with the other tools, and in the
 * face paint scene it drives the FacePaintSalonController eye objects directly.
 */
using UnityEngine;
using AdvancedMobilePaint;

public class BrushController : MonoBehaviour
{
    public GameObject brushTip;
    public bool isSelected;
    public GameObject targetObject;
    public Texture2D targetDrawTexture;
    public Texture2D brush;
    public int brushSize = 32;



    /// <summary>
    /// Found by name once in Awake. It is null in scenes with no object named FacePaintSalon, and
    /// then all eye handling that uses it is skipped.
    /// </summary>
    private GameObject facePaintController;



    void Awake()
    {
        facePaintController = GameObject.Find("FacePaintSalon");
    }

    void Update()
    {
        if (isSelected && Input.GetMouseButtonUp(0))
        {
            OnDeselected();
        }
    }


    public void OnSelected()
    {
        isSelected = true;
        brushTip.SetActive(true);

        if (gameObject.GetComponent<ToolController>() != null)
        {
            gameObject.GetComponent<ToolController>().selected = true;
        }

        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().SetVectorBrush(VectorBrush.Circle, brushSize, Color.clear, targetDrawTexture, false, true, false, false);
        // Pattern mode is set on both brushMode and drawMode so that painting uses
        // targetDrawTexture, the texture passed to SetVectorBrush above.
        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().brushMode = AdvancedMobilePaint.BrushProperties.Pattern;
        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().drawMode = AdvancedMobilePaint.DrawMode.Pattern;

        // Turning on useAlternativeRay together with raySource makes drawing follow the brush
        // tip's transform instead of the pointer.
        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().raySource = brushTip.transform;
        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().useAlternativeRay = true;

        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().drawEnabled = true;

        if (Camera.main.GetComponent<SpaSalonController>() != null)
        {
            // Each tool that stops blinking adds one here, so blinking resumes only after all of
            // them have finished.
            Camera.main.GetComponent<SpaSalonController>().blinkCounter++;
            Camera.main.GetComponent<SpaSalonController>().canBlink = false;
        }

        if (facePaintController != null)
        {
            facePaintController.GetComponent<FacePaintSalonController>().canBlink = false;

            facePaintController.GetComponent<FacePaintSalonController>().eyeOpenLeft.SetActive(false);
            facePaintController.GetComponent<FacePaintSalonController>().eyeOpenRight.SetActive(false);
            facePaintController.GetComponent<FacePaintSalonController>().eyeClosedLeft.SetActive(true);
            facePaintController.GetComponent<FacePaintSalonController>().eyeClosedRight.SetActive(true);
        }
    }

    public void OnDeselected()
    {
        OnSwap();
        if (Application.loadedLevelName == "SpaSalon")
        {
            SoundManager.Instance.PlaySound("natural");
        }

        if (Application.loadedLevelName == "FacePaintSalon")
        {
            SoundManager.Instance.PlaySound("shout");
        }

        if (Camera.main.GetComponent<SpaSalonController>() != null)
        {
            Camera.main.GetComponent<SpaSalonController>().blinkCounter--;
            // Blinking returns only at zero. For example, the shower running makes the count 1 and
            // selecting the brush makes it 2; releasing the brush leaves 1, so the eyes stay still
            // until the shower stops.
            if (Camera.main.GetComponent<SpaSalonController>().blinkCounter == 0)
            {
                Camera.main.GetComponent<SpaSalonController>().canBlink = true;
            }
        }

        if (facePaintController != null)
        {
            facePaintController.GetComponent<FacePaintSalonController>().eyeOpenLeft.SetActive(true);
            facePaintController.GetComponent<FacePaintSalonController>().eyeOpenRight.SetActive(true);
            facePaintController.GetComponent<FacePaintSalonController>().eyeClosedLeft.SetActive(false);
            facePaintController.GetComponent<FacePaintSalonController>().eyeClosedRight.SetActive(false);

            facePaintController.GetComponent<FacePaintSalonController>().canBlink = true;
        }
    }

    public void OnSwap()
    {
        isSelected = false;
        brushTip.SetActive(false);

        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().useAlternativeRay = false;
        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().drawEnabled = false;

        if (gameObject.GetComponent<ToolController>() != null)
        {
            // SendMessage invokes OnMouseUp on this object's components, so ToolController runs
            // its mouse-up handling as if the pointer had been released.
            gameObject.SendMessage("OnMouseUp");
        }
    }
}
