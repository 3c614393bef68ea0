/*
 * Holds shared tables and constants, a helper that turns a code string into a zero-based index,
 * and a helper that maps the pointer into a 720 by 1280 space centred on the origin. The per-day
 * tables are read by story day and the body-temperature table by the BODY_TEMP_INDEX_* offsets, so
 * their lengths must stay in step with those values.
 */
using UnityEngine;

public class Integers
{
    // game-width, height
    public const float GAME_WIDTH = 720.0f;
    public const float GAME_HEIGHT = 1280.0f;

    // common
    public static readonly FLOW_TYPE[] GAME_FLOW = new FLOW_TYPE[]
	{
		FLOW_TYPE.TYPE_STORY,
		FLOW_TYPE.TYPE_STORY,
		FLOW_TYPE.TYPE_STORY,
        FLOW_TYPE.TYPE_STORY,
		FLOW_TYPE.TYPE_CONTEST,
		FLOW_TYPE.TYPE_STORY,
        FLOW_TYPE.TYPE_STORY,
        FLOW_TYPE.TYPE_STORY,
		FLOW_TYPE.TYPE_CONTEST,
        FLOW_TYPE.TYPE_STORY,
        FLOW_TYPE.TYPE_STORY,
        FLOW_TYPE.TYPE_STORY,
        FLOW_TYPE.TYPE_STORY,
		FLOW_TYPE.TYPE_CONTEST,
		FLOW_TYPE.TYPE_STORY
	};
    public static readonly int[] GOLD_CONTEST = new int[] { 10, 20, 30 };
    public static readonly int[] DATAS_STAT_VALUE = new int[] { 34, 60, 120, 180, 240, 300, 360, 420, 480, 540, 600 };
    public static readonly int[] MAN_ENDING_VALUE = new int[] { 150, 390, 280, 550, 480, 640 };
	/// <summary>
	/// Fifteen entries, one per day up to MAX_DAY.
	/// </summary>
	public static readonly int[] DAY_BATTERY = new int[] { 10, 10, 30, 10, 10, 10, 0, 10, 10, 10, 0, 30, 10, 10, 10 };

	/// <summary>
	/// Four blocks of five starting at the BODY_TEMP_INDEX_* offsets: quest 0 to 4 read 1.3, normal
	/// and special date 5 to 14 read 1.8, ending 15 to 19 read 2.4.
	/// </summary>
	public static readonly float[] BODY_TEMP_LIST = new float[] 
	{
		1.3f,	1.3f,	1.3f,	1.3f,	1.3f,		1.8f,	1.8f,	1.8f,	1.8f,	1.8f,
		1.8f,	1.8f,	1.8f,	1.8f,	1.8f,		2.4f,	2.4f,	2.4f,	2.4f,	2.4f,
	};

    /// <summary>
    /// Six columns per row, matching MAX_STAT_COUNT.
    /// </summary>
    public static readonly int[,] N1_STAT = new int[,]
    {
        {10, 5, 5, 35, 20, 10},
        {30, 25, 5, 100, 50, 45},
        {70, 50, 30, 100, 80, 50}
    };

	// Love Check
	public static readonly int[] LOVECHECK_AUTO_DAY = new int[]{ 8, 13 };

    /// <summary>
    /// Drops the first character and parses the rest, so "x3" gives 2; a null or empty code or a
    /// non-numeric remainder throws.
    /// </summary>
    public static int ManCodeToIndex(string code)
    {
        return int.Parse(code.Substring(1)) - 1;
    }

    // common define
    public const float MAX_VIDEO = 5.0f;

    public const int MAX_KAS_SHARE_DAY_COUNT = 10;

    public const int MAX_STAT = 100;
    public const int MAX_STAT_COUNT = 6;
    public const int MAX_DAY = 15;

    public const float MAX_BODY_TEMP = 36.5f;

    public enum Memory { DATE_MINICUT, SPECIAL_DATE_ILLUST, ENDING_ILLUST, EPILOGUE }
    public enum FLOW_TYPE { TYPE_STORY, TYPE_CONTEST };
    public const int ASSETBUNDLE_VERSION = 11;
    public const int CHIP_ID = 1000;
    
    public const int GOLD_TODAY = 10;
    public const int GOLD_VIDEO = 8;
    public const int GOLD_TWITTER = 5;
    public const int GOLD_TIP = 40;
    public const int GOLD_POWER = 30;
    
    public const int SPECIAL_DATE_POINT = 30;

    public const int ASSETBUNDLE_EPILOGU = 0;
    public const int ASSETBUNDLE_ILLUST = 1;
    public const int ASSETBUNDLE_MINIICUT = 2;
    public const int ASSETBUNDLE_STORYBG = 3;

	public const int BODY_TEMP_INDEX_QUEST = 0;
	public const int BODY_TEMP_INDEX_NORMAL_DATE = 5;
	public const int BODY_TEMP_INDEX_SPECIAL_DATE = 10;
	public const int BODY_TEMP_INDEX_ENDING = 15;

    // util
    public static Vector3 getMousePosition()
    {
        float x = 1.0f / Screen.width * Input.mousePosition.x;
        float y = 1.0f / Screen.height * Input.mousePosition.y;

        // The screen centre maps to (0, 0) and the bottom-left pixel to (-360, -640).
        float resultX = GAME_WIDTH * x - GAME_WIDTH / 2;
        float resultY = GAME_HEIGHT * y - GAME_HEIGHT / 2;

        return new Vector3(resultX, resultY, 0);
    }
}
