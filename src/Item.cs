/// <summary>
/// Serializable record of one item, with names, indices, a texture name, a lock type, and pair and
/// mask flags.
/// </summary>
[System.Serializable]
public class Item
{
    public string name;
    public int index;
    public string textureName;
    public int lockType;
    public bool isFrontMask;
    public bool isFromSprite;
    public int localIndex;
    public bool isSymmetricPair;
    public bool isSplitPair;
    public string splitTextureName;
}
