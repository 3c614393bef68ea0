/// <summary>
/// Saved-data keys, fixed texts and the asset bundle URLs.
/// </summary>
public class Strings
{
	// user info keys (several get an index or a code appended)
	public const string USERINFO_INIT = "USERINFO_INIT";
	/// <summary>
	/// Each key's text is the same as its constant's name. The text is what gets stored, not the
	/// name, so changing a value leaves data saved under the old text unread. A search for the name
	/// also finds the saved key.
	/// </summary>
	public const string USERINFO_GOLD = "USERINFO_GOLD";
	public const string USERINFO_BGM_VOLUME = "USERINFO_BGM_VOLUME";
	public const string USERINFO_SOUND_VOLUME = "USERINFO_SOUND_VOLUME";
	public const string USERINFO_TODAY_CHECK = "USERINFO_TODAY_CHECK";
	public const string USERINFO_SOCIAL_EVENT = "USERINFO_SOCIAL_EVENT";
	public const string USERINFO_VIDEO_COUNT = "USERINFO_VIDEO_COUNT";
	public const string USERINFO_MAN_LOCKED = "USERINFO_MAN_LOCKED";
	public const string USERINFO_MAN_MEMORY_CLEAR = "USERINFO_MAN_MEMORY_CLEAR";
	public const string USERINFO_MAN_ADD_POINT = "USERINFO_MAN_ADD_POINT";
	public const string USERINFO_MAN_EQUIP_DRESS = "USERINFO_MAN_EQUIP_DRESS";
	public const string USERINFO_MAN_POINT = "USERINFO_MAN_POINT";
	public const string USERINFO_HEROIN_NAME = "USERINFO_HEROIN_NAME";
	public const string USERINFO_HEROIN_STAT = "USERINFO_HEROIN_STAT";
	public const string USERINFO_HEROIN_POWER = "USERINFO_HEROIN_POWER";
	public const string USERINFO_HEROIN_BODYTEMP = "USERINFO_HEROIN_BODYTEMP";
	public const string USERINFO_HEROIN_POWEROFF_TIME = "USERINFO_HEROIN_POWEROFF_TIME";
	public const string USERINFO_COUPON_ID = "USERINFO_COUPON_ID";
	public const string USERINFO_OFFWALL_USE_COUNT = "USERINFO_OFFWALL_USE_COUNT";
	public const string USERINFO_BUY_ITEM = "USERINFO_BUY_ITEM";
	public const string USERINFO_BUY_MAN_ITEM = "USERINFO_BUY_MAN_ITEM";
	public const string USERINFO_EQUIP_HEROIN_HAIR = "USERINFO_EQUIP_HEROIN_HAIR";
	public const string USERINFO_EQUIP_HEROIN_DRESS = "USERINFO_EQUIP_HEROIN_DRESS";
	public const string USERINFO_EQUIP_HEROIN_ACC = "USERINFO_EQUIP_HEROIN_ACC";
	public const string USERINFO_CONTEST_VALUE = "USERINFO_CONTEST_VALUE";
	public const string USERINFO_CONTEST_GOLD = "USERINFO_CONTEST_GOLD";
	public const string USERINFO_STORY_DATA = "USERINFO_STORY_DATA";
	public const string USERINFO_STORY_DATA_FOR_CH = "USERINFO_STORY_DATA_FOR_CH";
	public const string USERINFO_STORY_DATA_FOR_BGM = "USERINFO_STORY_DATA_FOR_BGM";
	public const string USERINFO_STORY_DATA_FOR_TAG = "USERINFO_STORY_DATA_FOR_TAG";
	public const string USERINFO_STORY_DATA_FOR_TAG_ON = "USERINFO_STORY_DATA_FOR_TAG_ON";
	public const string USERINFO_STORY_QUEST_FAIL = "USERINFO_STORY_QUEST_FAIL";
	public const string USERINFO_STORY_BACKGROUND = "USERINFO_STORY_BACKGROUND";
	public const string USERINFO_N1_LEVEL = "USERINFO_N1_LEVEL";
	public const string USERINFO_SET_CHOICE_MAN = "USERINFO_SET_CHOICE_MAN";
	public const string USERINFO_PUSH_ON_OFF = "USERINFO_PUSH_ON_OFF";
	public const string USERINFO_PROLOGUE = "USERINFO_PROLOGUE";
	public const string USERINFO_CLEAR_ENDING = "USERINFO_CLEAR_ENDING";
	public const string USERINFO_SOLO_ENDING = "USERINFO_SOLO_ENDING";
	public const string USERINFO_INAPP_ID = "USERINFO_INAPP_ID";
	public const string USERINFO_PREMIUM_AUTO_POPUP = "USERINFO_PREMIUM_AUTO_POPUP";
	public const string USERINFO_LOVECHECK_AUTO_POPUP = "USERINFO_LOVECHECK_AUTO_POPUP";
	public const string USERINFO_REVIEW = "USERINFO_REVIEW";
	public const string USERINFO_TWITTER_REWARD = "USERINFO_TWITTER_REWARD";
	/// <summary>
	/// FIR_START and TIME_EVET have no USERINFO_ prefix in either name or text. Their text must
	/// stay exactly as written, because any other spelling is a different key.
	/// </summary>
	public const string FIR_START = "FIR_START";
	public const string TIME_EVET = "TIME_EVET";

	// texts
	public const string STRING_OK = "OK";
	/// <summary>
	/// STRING_YES and STRING_NO are separate texts from STRING_OK, so a two-answer prompt and a
	/// one-answer prompt can be worded apart.
	/// </summary>
	public const string STRING_YES = "Yes";
	public const string STRING_NO = "No";
	public const string STRING_ROW_GOLD = "Not enough hearts.";
	public const string STRING_DOWNLOAD_FAIL = "Download failed. Please check your network and try again.";
	public const string STRING_SPECIAL_DATE_SKIP = "Skip the special date? The day will end without it.";
	/// <summary>
	/// The fifteen days in this text match the fifteen entries of STORY_TITLE, so changing the
	/// length of the story means changing both.
	/// </summary>
	public const string STRING_TWITTER1 = "I'm raising a robot girl for fifteen days!";
	public const string STRING_TWITTER2 = "A new memory with my robot girl!";
	/// <summary>
	/// TITLE_MAN_PROCESS_ENDDING starts with TITLE_MAN_PROCESS's text and adds the ending check
	/// after a dash. Renaming the first title without the second makes them read differently.
	/// </summary>
	public const string TITLE_MAN_PROCESS = "Likeability";
	public const string TITLE_MAN_PROCESS_ENDDING = "Likeability - Ending Check";

	/// <summary>
	/// The heroine's title by total stat: entry i up to Integers.DATAS_STAT_VALUE[i], the last above.
	/// </summary>
	public static readonly string[] DATAS_STAT_NAME = new string[]
	{
		"Broken Robot", "Rusty Robot", "Rebooted Robot", "Helper Robot", "Clever Robot", "Charming Robot",
		"Talented Robot", "Star Robot", "Idol Robot", "Dream Robot", "Perfect Robot", "Almost Human"
	};

	/// <summary>
	/// The cover title of each of the 15 days.
	/// </summary>
	public static readonly string[] STORY_TITLE = new string[]
	{
		"Reboot", "Good Morning, World", "Neighbours", "First Words", "The First Contest",
		"Rainy Day", "A Song in the Street", "Lost Memories", "The Second Contest", "Late Lights",
		"Falling Leaves", "Heartbeat", "A Big Day", "The Last Contest", "Goodbye, Hello"
	};

	/// <summary>
	/// The chip an answer needs, by chip index.
	/// </summary>
	public static readonly string[] NEED_CHIP = new string[]
	{
		"Needs the Joy Chip", "Needs the Sadness Chip", "Needs the Anger Chip", "Needs the Shyness Chip", "Needs the Love Chip"
	};

	/// <summary>
	/// The heroine's emotion stage by the number of chips bought (0 to 5).
	/// </summary>
	public static readonly string[] EMOTION_NAME = new string[]
	{
		"No Emotions Yet", "A Spark of Feeling", "Learning to Feel", "Growing Feelings", "Full of Feelings", "A Whole Heart"
	};

	/// <summary>
	/// How to open a locked album memory, by Integers.Memory; {0} is the man's name.
	/// </summary>
	public static readonly string[] ALBUM_MESSAGE = new string[]
	{
		"Go on a date with {0} to open this memory.",
		"Go on a special date with {0} to open this memory.",
		"Reach {0}'s ending to open this memory.",
		"See {0}'s epilogue to open this memory."
	};

	/// <summary>
	/// Each man's colour (html), by man index.
	/// </summary>
	public static readonly string[] COLOR_MAN = new string[]
	{
		"#5B8DEF", "#F2994A", "#27AE60", "#9B51E0", "#EB5757", "#2D9CDB"
	};

	// asset bundles, in the order of Integers.ASSETBUNDLE_*
	public const string ASSETBUNDLE_EPILOGU = "http://content.example/EmotionallyWhiteRe/AssetBundle/epilogue";
	/// <summary>
	/// Each of these four constants names one bundle. Their order here is the order
	/// getAssetBundleFiles returns them in.
	/// </summary>
	public const string ASSETBUNDLE_ILLUST = "http://content.example/EmotionallyWhiteRe/AssetBundle/illust";
	public const string ASSETBUNDLE_MINIICUT = "http://content.example/EmotionallyWhiteRe/AssetBundle/minicut";
	public const string ASSETBUNDLE_STORYBG = "http://content.example/EmotionallyWhiteRe/AssetBundle/storybg";

	/// <summary>
	/// Builds a new array on each call, so a caller that changes its copy leaves the constants and
	/// other callers' arrays as they are. The order is epilogue, illust, minicut, storybg, which
	/// the comment above ties to Integers.ASSETBUNDLE_*. For example, ASSETBUNDLE_STORYBG sits at
	/// index 3.
	/// </summary>
	public static string[] getAssetBundleFiles()
	{
		// Insert a new bundle only at the end, together with its Integers value. Inserting one in
		// the middle shifts every later index by one, so index 3 would no longer be storybg.
		return new string[] { ASSETBUNDLE_EPILOGU, ASSETBUNDLE_ILLUST, ASSETBUNDLE_MINIICUT, ASSETBUNDLE_STORYBG };
	}
}
