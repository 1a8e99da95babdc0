/*
 * Loads the scene named "Splash" synchronously when LoadSpashScreen is called.
 */
using UnityEngine;

public class IntroLoading : MonoBehaviour
{
    public void LoadSpashScreen()
    {
        Application.LoadLevel("Splash");
    }
}
