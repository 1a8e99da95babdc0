/*
 * While the towel is selected, the target's paint component gets a circle brush in red with zero
 * alpha, in Default draw mode, with drawing on. Blinking stays off through the shared blinkCounter
 * until the last active tool releases it.
 */
using UnityEngine;

public class TowelController : MonoBehaviour
{
    public GameObject targetObject;

    public bool isSelected;

    void Start ()
    {
	}

    public void OnSelected()
    {
        isSelected = true;
        Color color = Color.red;
        // With alpha set to 0 the brush color is fully transparent; only its RGB stays red.
        color.a = 0;
        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().SetVectorBrush(AdvancedMobilePaint.VectorBrush.Circle, 64, color, null, false, true, false, false);
        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().drawMode = AdvancedMobilePaint.DrawMode.Default;
        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().drawEnabled = true;

        Camera.main.GetComponent<SpaSalonController>().canBlink = false;
        Camera.main.GetComponent<SpaSalonController>().blinkCounter++;
    }
    public void OnDeselected()
    {
        isSelected = false;
        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().drawEnabled = false;

        // Blinking resumes only when this decrement brings the shared counter to zero.
        Camera.main.GetComponent<SpaSalonController>().blinkCounter--;
        if (Camera.main.GetComponent<SpaSalonController>().blinkCounter == 0)
        {
            Camera.main.GetComponent<SpaSalonController>().canBlink = true;
        }
    }
}
