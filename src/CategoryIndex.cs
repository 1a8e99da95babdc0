/// <summary>
/// Serializable pair of an integer index and a category name string.
/// </summary>
[System.Serializable]
public class CategoryIndex
{
    public int index;
    public string categoryName;
}
