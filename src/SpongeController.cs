/*
 * Turns the paint component on targetObject into a pattern brush carrying targetDrawTexture while
 * the sponge is selected, and turns drawing off when it is deselected. Both calls adjust a blink
 * counter on the main camera's SpaSalonController that the other tools share.
 */
using UnityEngine;

public class SpongeController : MonoBehaviour
{
    public GameObject targetObject;
    public bool isOnTarget;
    public string soundName;
    
    public bool isSelected;
    public Texture2D targetDrawTexture;

    void Start ()
    {
    }

    public void OnSelected()
    {
        isSelected = true;
        // A circle vector brush with a clear color and targetDrawTexture. The two Pattern modes
        // set next put the component into pattern drawing.
        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().SetVectorBrush(AdvancedMobilePaint.VectorBrush.Circle, 48, Color.clear, targetDrawTexture, false, true, false, false);
        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().brushMode = AdvancedMobilePaint.BrushProperties.Pattern;
        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().drawMode = AdvancedMobilePaint.DrawMode.Pattern;
        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().drawEnabled = true;

        // Each selection raises blinkCounter and stops blinking. OnDeselected lowers the counter
        // and allows blinking again only when it reaches zero, so blinking stays off while any
        // other tool still holds the counter up.
        Camera.main.GetComponent<SpaSalonController>().blinkCounter++;
        Camera.main.GetComponent<SpaSalonController>().canBlink = false;
    }
    public void OnDeselected()
    {
        isSelected = false;
        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().drawEnabled = false;
        Camera.main.GetComponent<SpaSalonController>().blinkCounter--;
        if (Camera.main.GetComponent<SpaSalonController>().blinkCounter == 0)
        {
            Camera.main.GetComponent<SpaSalonController>().canBlink = true;
        }
    }
}
