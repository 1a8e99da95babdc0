/*
 * Runs a shower that plays water particles, paints showertexture onto targetObject as a pattern
 * and plays a sound until stopped. StartShower and StopShower must be called in pairs, because
 * each moves the shared blinkCounter by one and blinking returns only when the counter reaches
 * zero.
 */
using UnityEngine;
using AdvancedMobilePaint;

public class ShowerController : MonoBehaviour
{
    public ParticleSystem waterParticle;
    public bool isWorking;
    public GameObject showerTarget;
    public GameObject targetObject;
    public Texture2D showertexture;

    void Start()
    {
        
    }

    public void StartShower()
    {
        waterParticle.Play();
        isWorking = true;

        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().SetVectorBrush(AdvancedMobilePaint.VectorBrush.Circle, 32, Color.clear, showertexture, false, true, false, false);
        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().brushMode = AdvancedMobilePaint.BrushProperties.Pattern;
        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().drawMode = AdvancedMobilePaint.DrawMode.Pattern;

        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().drawEnabled = true;

        SoundManager.Instance.PlaySound("shower");

        Camera.main.GetComponent<SpaSalonController>().blinkCounter++;
        Camera.main.GetComponent<SpaSalonController>().canBlink = false;
    }

    public void StopShower()
    {
        waterParticle.Stop();
        isWorking = false;

        targetObject.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().drawEnabled = false;

        SoundManager.Instance.StopSound("shower");

        // With only the shower active, the counter goes from 1 to 0 here and blinking resumes; if
        // any other tool still holds it, the eyes stay still.
        Camera.main.GetComponent<SpaSalonController>().blinkCounter--;
        if (Camera.main.GetComponent<SpaSalonController>().blinkCounter == 0)
        {
            Camera.main.GetComponent<SpaSalonController>().canBlink = true;
        }
    }
}
