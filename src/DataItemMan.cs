/// <summary>
/// Item record tied to a man through man_index and man_code, with two icons, price and images.
/// </summary>
public class DataItemMan
{
    public int index;
    public string item_code;
    public string title;
    public string name;
    public string icon1;
    public string icon2;
    public int price;
    public int man_index;
    public string man_code;
    public string set_image;
    public string hair_image;
}
