// The album, its folders, memory tiles, illustrations, epilogue replay and secret illustration.
// Memories are opened as the story flows leave them: through UserInfoManager before the album opens.
using Xunit;
using static Play;

/// <summary>
/// Drives the album screen through text commands sent to a launched GameHost and checks the screen
/// text it shows back. Saved state such as cleared memories, body-temperature checks and the solo
/// ending is written through User before or between taps, because the album reads it when a folder,
/// tile or button is touched. Tiles are reached by folder index and memory index, and the shown
/// illustration is read from the illustration button's sprite name. Gold is read before and after
/// sharing to check the share reward.
/// </summary>
public class AlbumTests
{
	/// <summary>
	/// The sprite name on the illustration button tells which illustration is showing; each test
	/// compares it with the expected asset name.
	/// </summary>
	static string Illustration => SceneBase.Instance.Illust.BtnIllust.normalSprite2D.name;

	/// <summary>Launches, lets OPEN set the saved state, opens the album and man MAN's folder (none when -1).</summary>
	static GameHost AlbumOf(int man, System.Action open = null)
	{
		GameHost host = Launch();
		// Runs after Launch and before the album opens, so the album reads the state that OPEN
		// writes.
		open?.Invoke();
		host.Do("tap Main OnAlbum", "wait 2");
		if (man >= 0)
			host.Do("tap Album/FolderItems/" + man + " OnTouch", "wait 1");
		return host;
	}

	/// <summary>
	/// Taps the tile's Collider rather than the item, because a locked item refuses touches but its
	/// collider still answers with a hint.
	/// </summary>
	static string Tile(int memory) => "tap Album/Infomation/Items/" + memory + "/Collider OnTouch";

	[Fact]
	public void AlbumShowsTheMenAndOpensAMansMemories()
	{
		GameHost host = AlbumOf(2, () =>
		{
			User.SetBodyTempCheckList(0, true);
			// Clears memories 0 to 2 of folder 2, so all three of its tiles open; the expected
			// names for these tiles are ep_datemini_3, ep_datefull_3 and ep_endingfull_3.
			for (int m = 0; m < 3; m++)
				User.SetManMemoryClear(2, (Integers.Memory)m, true);
		});
		string screen = host.Show();
		Assert.Contains("label Album/FolderItems/0/LabelName: Leo", screen);
		Assert.Contains("label Album/FolderItems/5/LabelName: ???", screen);
		Assert.Contains("label Album/SpinBodyTemp/LabelText: 1.3℃", screen);
		Assert.Contains("layers: Infomation", screen);
		Assert.Contains("label Album/Infomation/LabelName: Noah", screen);
		string[] names = { "ep_datemini_3", "ep_datefull_3", "ep_endingfull_3" };
		for (int m = 0; m < 3; m++)
		{
			screen = host.Do(Tile(m), "wait 1", "show");
			Assert.Contains("layers: Illust, Infomation", screen);
			Assert.Contains("label Base/Illust/Twitter/LabelPrice: +5", screen);
			Assert.Equal(names[m], Illustration);
			host.Do("tap Base/Illust OnClose", "wait 1");
		}
	}

	[Fact]
	public void LockedManIsUntouchableAndLockedTileSaysHowToOpenIt()
	{
		GameHost host = AlbumOf(0);
		// Folder 5 shows ??? because it has no cleared memory, so its button is disabled; tile 1
		// of folder 0 is locked in the same way.
		Assert.Equal("refused: Album/FolderItems/5 is disabled", host.Run("tap Album/FolderItems/5 OnTouch"));
		Assert.Equal("refused: Album/Infomation/Items/1 is disabled", host.Run("tap Album/Infomation/Items/1 OnTouch"));
		string screen = host.Do(Tile(1), "wait 1", "show");
		Assert.Contains("layers: MessageBox, Infomation", screen);
		Assert.Contains("label Base/MessageBox/LabelText: Go on a special date with Leo to open this memory.", screen);
	}

	[Fact]
	public void ShareOfAnIllustrationPaysOnce()
	{
		GameHost host = AlbumOf(1, () => User.SetManMemoryClear(1, Integers.Memory.DATE_MINICUT, true));
		int gold = Gold();
		string screen = host.Do(Tile(0), "wait 1", "tap Base/Illust/Twitter OnTwitter", "wait 1", "show");
		Assert.Contains("post: ", screen);
		Assert.Equal(gold + 5, Gold());
		// Closes the share message and the illustration, then reopens the same tile to check that
		// a second share is neither offered nor paid.
		host.Do("tap Base/MessageBox OnClose", "tap Base/Illust OnClose", "wait 1", Tile(0), "wait 1");
		Assert.Equal("refused: Base/Illust/Twitter is not shown", host.Run("tap Base/Illust/Twitter OnTwitter"));
		Assert.DoesNotContain("LabelPrice", host.Show());
		Assert.Equal(gold + 5, Gold());
	}

	[Fact]
	public void EpilogueTilePlaysTheEpilogueInAlbumModeAndComesBack()
	{
		GameHost host = AlbumOf(2, () => User.SetManMemoryClear(2, Integers.Memory.EPILOGUE, true));
		Assert.Contains("stack: Base > Album > Epilogue", host.Do(Tile(3), "wait 2", "show"));
		// Goes through the three epilogue items, tapping the story four times for each; the last
		// wait lets the epilogue close and return to the album.
		for (int i = 0; i < 3; i++)
		{
			host.Do("tap Epilogue/ButtonImages/" + i + " OnTouchItem", "wait 1");
			for (int k = 0; k < 4; k++)
				host.Do("wait 2", "tap Epilogue OnTouchStory");
			host.Run("wait 1");
		}
		string screen = host.Show();
		// The trailing newline checks that Album is now the top of the stack.
		Assert.Contains("stack: Base > Album\n", screen);
		Assert.Contains("layers: Infomation", screen);
	}

	[Fact]
	public void SecretIllustrationOpensOnlyAfterTheSoloEnding()
	{
		GameHost host = AlbumOf(-1);
		string screen = host.Do("tap Album/Btn_Solo OnSecretIllust", "wait 1", "show");
		Assert.Contains("label Base/MessageBox/LabelText: The secret illustration opens after the solo ending.", screen);
		host.Do("tap Base/MessageBox OnClose", "wait 1");
		// Set after the album is already open: the button checks the solo ending when it is
		// tapped, so no relaunch is needed.
		User.SetSoloEnding(true);
		Assert.Contains("layers: Illust\n", host.Do("tap Album/Btn_Solo OnSecretIllust", "wait 1", "show"));
		Assert.Equal("kakao_reward", Illustration);
	}
}
