/// <summary>
/// One purchasable chip: index, item code, name, icon and integer price.
/// </summary>
public class DataItemChip
{
    public int index;
    public string item_code;
    public string name;
    public string icon;
    public int price;
}
