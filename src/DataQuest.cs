/// <summary>
/// Quest record linking a tag and man_index to a file and message.
/// </summary>
public class DataQuest
{
    public int tag;
    public int man_index;
    public string filename;
    public string message;
}
