/*
 * Inspector-only data holder: source textures, category name, resource path and two pair flags,
 * with no behaviour.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemEditorConfigurationLinker : MonoBehaviour
{
	//For editing purposes
	public List<Texture2D> categorySourceSpriteTextures;
	public string categoryName;
	public string resourcePath;

    public bool isSymmetricPair;
    public bool isSplitPair;
}
