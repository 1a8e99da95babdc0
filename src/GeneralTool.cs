/*
 * Turns pattern painting on a target on and off. OnSelected gives the target's AdvancedMobilePaint
 * a size-32 circle brush using targetDrawTexture in pattern mode, and then enables drawing.
 * OnDeselected only disables drawing and leaves those brush settings in place for the next tool to
 * overwrite.
 */
using UnityEngine;
using AdvancedMobilePaint;

public class GeneralTool : MonoBehaviour
{
    public GameObject targetObject;
    public bool isOnTarget;
    public string soundName;
    public bool isSelected;

    public Texture2D targetInitialTexture;
    public Texture2D targetDrawTexture;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void OnSelected()
    {
        isSelected = true;

        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().SetVectorBrush(VectorBrush.Circle, 32, Color.clear, targetDrawTexture, false, true, false,false);
        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().brushMode = AdvancedMobilePaint.BrushProperties.Pattern;
        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().drawMode = AdvancedMobilePaint.DrawMode.Pattern;

        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().drawEnabled = true;
    }

    public void OnDeselected()
    {
        isSelected = false;

        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().drawEnabled = false;
    }
}
