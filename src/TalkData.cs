/// <summary>
/// One dialogue line with scene settings; the s_ fields carry messages, points, tags and golds as
/// single strings.
/// </summary>
public class TalkData
{
    public int type;
    public int tag;
    public int effect;
    public string image;
    public string background;
    public string bgm;
    public string sound;
    public string character;
    public int position;
    public int face;
    public string name;
    public string message;
    public string s_messages;
    public string s_points;
    public string s_tags;
    public string s_golds;
}
