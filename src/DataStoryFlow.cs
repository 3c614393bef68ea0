/// <summary>
/// Story step with an integer type matching STORY_TYPE numbers, where 6 to 9 are unused, plus one
/// file or a files array.
/// </summary>
public class DataStoryFlow
{
    public enum STORY_TYPE
    {
        NORMAL = 1,
        DATE = 2,        
        CONTESTSTORY = 3,
        POWEROFF = 4,
        SPECIALDATE = 5,
        CONTEST = 10,
        ENDING = 11,
        ENDINGSTORY = 12,
        EPILOGUE = 13,
        DATESTORY = 14,
        SPECIALDATESTORY = 15,
    }
    public int type;
    public string file;
    public string[] files;
}
