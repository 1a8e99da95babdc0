/*
 * Serializable record pairing a category name with its list of Item entries.
 */
using System.Collections.Generic;

[System.Serializable]
public class Category
{
    public string name;
    public List<Item> items;
}
