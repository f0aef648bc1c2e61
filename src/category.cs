/// <summary>
/// Three categories with explicit values 0 to 2, which stay fixed if members are reordered.
/// </summary>
public enum category
{
    Furniture = 0,
    Plants = 1,
    Misc = 2
}
