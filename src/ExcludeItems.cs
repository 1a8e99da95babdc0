/*
 * Serializable record naming a category and a list of texture names.
 */
using System.Collections.Generic;

[System.Serializable]
public class ExcludeItems
{
    public string categoryName;
    public List<string> textureName;
}
