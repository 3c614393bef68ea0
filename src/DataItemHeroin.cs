/// <summary>
/// Pairs a hair Item and a body Item under one index and name; each Item keeps a parent reference
/// plus price and stat fields.
/// </summary>
public class DataItemHeroin
{
    public struct Item
    {
        public DataItemHeroin parent;
        public string item_code;
        public string name;
        public string desc;
        public string image;
        public string icon;
        public int price;
        public int stat_index;
        public int man_index;
        public int add_stat;
        public int add_point;
    }

    public int index;
    public string name;
    public Item hair;
    public Item body;
}
