/*
 * Plays a steam effect through StartSteam and StopSteam. While isWorking is set, each frame casts
 * a ray forward along world Z from toolTip. A hit on a Pimple-tagged collider that is a direct
 * child of pimplesTarget hands that transform to the main camera's
 * SpaSalonController.SteamPimpleObject.
 */
using UnityEngine;

public class SteamController : MonoBehaviour
{
    public ParticleSystem steamParticle;
    public bool isWorking;
    public GameObject pimplesTarget;

    public GameObject toolTip;

    void Start ()
    {
    }

    void Update ()
    {
        if (isWorking)
        {
            Ray rayToolTip = new Ray(toolTip.transform.position, Vector3.forward);
            RaycastHit rayToolTipHit = new RaycastHit(); 
            // The return value is not used; the null collider check below is what detects a miss.
            Physics.Raycast(rayToolTip, out rayToolTipHit);
            if (rayToolTipHit.collider != null)
            {
                if (rayToolTipHit.collider.gameObject.tag == "Pimple" && rayToolTipHit.collider.gameObject.transform.parent == pimplesTarget.transform)
                {
                    Camera.main.gameObject.GetComponent<SpaSalonController>().SteamPimpleObject(rayToolTipHit.collider.transform);
                }
            }
        }
    }

    public void StartSteam()
    {
        steamParticle.Play();
        isWorking = true;
        SoundManager.Instance.PlaySound("steam");
        Camera.main.GetComponent<SpaSalonController>().canBlink = false;
    }

    public void StopSteam()
    {
        steamParticle.Stop();
        isWorking = false;
        SoundManager.Instance.StopSound("steam");
        // Unlike the paint tools, steam sets canBlink directly and never touches blinkCounter.
        Camera.main.GetComponent<SpaSalonController>().canBlink = true;
    }
}
