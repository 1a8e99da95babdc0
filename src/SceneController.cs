/*
 * Holds an item configuration asset; Start and Update do nothing.
 */
using UnityEngine;

public class SceneController : MonoBehaviour
{
    public TextAsset itemConfiguration;

    void Start()
    {

    }

    void Update()
    {
        
    }
}
