/*
 * Drives the title screen and its settings, credits, mini tutorial and achievement screens through
 * scripted GameRun commands ("tap" an object path, "wait" seconds, "key" a key name). Each test
 * then checks the text listing returned by Screen() or the log that Run returns. Title() gives a
 * fresh run already past the splash, and Shown() pulls one object's line out of a listing so a
 * test can check its sprite, sound or playing fields, or its absence as null. Two tests shut a run
 * down and start another on the same DataFolder so saved audio settings carry over. The shared
 * "engine" collection keeps these tests from running in parallel with each other.
 */
using System.Linq;
using Xunit;

/// <summary>
/// The title and its sub-screens (settings, credits, mini tutorial, achievements), driven as the
/// host drives them.
/// </summary>
[Collection("engine")]
public class TitleTests
{
	/// <summary>
	/// Path prefixes for objects on the settings and mini tutorial screens; each ends in a slash so
	/// a holder and button name can be appended directly.
	/// </summary>
	const string OPTIONS = "OptionHolder/OptionForeground/";
	const string TUTORIAL = "MiniTutorialHolder/";

	/// <summary>The game past the splash, on the title with the cover faded.</summary>
	static GameRun Title(string dataFolder = null)
	{
		GameRun run = new GameRun(dataFolder);
		// Three seconds covers the splash, which the first test still sees at 1.5 s, and the fade
		// of the black cover that follows it.
		run.Run("wait 3");
		return run;
	}

	/// <summary>What the `screen` listing shows for the first object of that name, or null.</summary>
	static string Shown(string screen, string name)
	{
		// Lines are trimmed of indentation, and the match needs the name followed by " (", so
		// "Text" matches only an object named exactly Text and never one whose name merely starts
		// with it; the first match wins and no match gives null.
		return screen.Split('\n').Select(l => l.TrimStart()).FirstOrDefault(l => l.StartsWith(name + " ("));
	}

	[Fact]
	public void TheSplashIsFollowedAfterTwoSecondsByTheTitleWithTheMenuMusic()
	{
		GameRun run = new GameRun();
		run.Run("wait 1.5");
		string splash = run.Screen();
		Assert.Contains("Scene: SplashScene", splash);
		// Only the sprite name's prefix is checked.
		Assert.Contains("sprite=splash_cubey_", Shown(splash, "Cubey"));

		run.Run("wait 1.5");
		string title = run.Screen();
		Assert.Contains("Scene: TitleScene", title);
		// By 3 s the splash clone and the cover are both gone, and all four title buttons are
		// listed.
		Assert.Null(Shown(title, "SplashScreenLandscape(Clone)"));
		Assert.Null(Shown(title, "BlackCover"));
		foreach (string button in new[] { "PlayButton", "SettingsButton", "TutorialButton", "AchievementButton" })
			Assert.NotNull(Shown(title, button));
		Assert.Contains("sound=bg001 volume=0.6", Shown(title, "bg001(Clone)"));
	}

	[Fact]
	public void TheSettingsOpenFromTheTitleAndTheirBackButtonReturns()
	{
		GameRun run = Title();
		run.Run("tap Buttons/SettingsButton", "wait 1");
		string settings = run.Screen();
		Assert.NotNull(Shown(settings, "OptionScreen(Clone)"));
		Assert.Null(Shown(settings, "TitleScreen(Clone)"));

		run.Run("tap " + OPTIONS + "BackButtonHolder/BackButton", "wait 1");
		string title = run.Screen();
		Assert.NotNull(Shown(title, "TitleScreen(Clone)"));
		Assert.Null(Shown(title, "OptionScreen(Clone)"));
	}

	[Fact]
	public void MusicAndEffectsTurnedOffStayOffAtTheNextStart()
	{
		GameRun run = Title();
		run.Run("tap Buttons/SettingsButton", "wait 1");
		string on = run.Screen();
		Assert.Contains("sprite=UI_Options_Button_SFX", Shown(on, "BGMButton"));
		Assert.Contains("sprite=UI_Options_Button_BGM", Shown(on, "SFXButton"));

		run.Run("tap " + OPTIONS + "AudioLabel/BGMButton", "wait 0.5", "tap " + OPTIONS + "AudioLabel/SFXButton", "wait 0.5");
		string off = run.Screen();
		Assert.Contains("sprite=UI_Options_Button_SFX_OFF", Shown(off, "BGMButton"));
		Assert.Contains("sprite=UI_Options_Button_BGM_OFF", Shown(off, "SFXButton"));
		// Muting lowers the playing music's volume to 0; the bg001 object stays in the listing.
		Assert.Contains("volume=0", Shown(off, "bg001(Clone)"));
		// The next run reuses this run's DataFolder, so it starts with whatever settings this run
		// left there.
		run.Shutdown();

		GameRun again = Title(run.DataFolder);
		// When music is off at start, bg001 is listed with no sound field at all, meaning the
		// music was never started.
		Assert.DoesNotContain("sound=", Shown(again.Screen(), "bg001(Clone)"));
		again.Run("tap Buttons/SettingsButton", "wait 1");
		string settings = again.Screen();
		Assert.Contains("sprite=UI_Options_Button_SFX_OFF", Shown(settings, "BGMButton"));
		Assert.Contains("sprite=UI_Options_Button_BGM_OFF", Shown(settings, "SFXButton"));
	}

	[Fact]
	public void TurningSoundBackOnAfterAMutedStartPlaysTheMusicAndTheClick()
	{
		GameRun run = Title();
		run.Run("tap Buttons/SettingsButton", "wait 1", "tap " + OPTIONS + "AudioLabel/BGMButton", "wait 0.5",
			"tap " + OPTIONS + "AudioLabel/SFXButton", "wait 0.5");
		run.Shutdown();

		// Both off from the start: the music was never started and a click is made silent.
		GameRun again = Title(run.DataFolder);
		// The short wait checks the click's se001 object right after the tap, while it is still
		// listed.
		again.Run("tap Buttons/SettingsButton", "wait 0.2");
		string silent = again.Screen();
		Assert.NotNull(Shown(silent, "se001(Clone)"));
		Assert.DoesNotContain("sound=", Shown(silent, "se001(Clone)"));

		// BGM is switched on first and SFX second, so the click from the SFX tap is the first one
		// made with effects back on and carries volume 0.9.
		again.Run("wait 1", "tap " + OPTIONS + "AudioLabel/BGMButton", "wait 0.5", "tap " + OPTIONS + "AudioLabel/SFXButton", "wait 0.2");
		string on = again.Screen();
		Assert.Contains("sound=bg001 volume=0.6", Shown(on, "bg001(Clone)"));
		Assert.Contains("sound=se001 volume=0.9", Shown(on, "se001(Clone)"));
		Assert.Contains("sprite=UI_Options_Button_SFX", Shown(on, "BGMButton"));
		Assert.DoesNotContain("_OFF", Shown(on, "SFXButton"));
	}

	[Fact]
	public void TheEulaPrivacyAndWebsiteButtonsOpenTheirAddresses()
	{
		GameRun run = Title();
		run.Run("tap Buttons/SettingsButton", "wait 1");
		// Run returns the log of the commands it ran; only the OpenURL lines are kept, and they
		// must appear in the order of the taps.
		string output = run.Run("tap " + OPTIONS + "LegalLabel/EulaButton", "wait 0.5",
			"tap " + OPTIONS + "LegalLabel/PrivacyButton", "wait 0.5",
			"tap " + OPTIONS + "AboutLabel/Website", "wait 0.5");
		Assert.Equal(new[]
		{
			"[OpenURL] http://studio.example/legal/mobile_eula.php",
			"[OpenURL] http://studio.example/legal/mobile_privacy_policy.php",
			"[OpenURL] http://studio.example",
		}, output.Split('\n').Where(l => l.StartsWith("[OpenURL]")).ToArray());
	}

	[Fact]
	public void TheCreditsCloseOnATapAndWhenTheirRollEnds()
	{
		GameRun run = Title();
		run.Run("tap Buttons/SettingsButton", "wait 1", "tap " + OPTIONS + "AboutLabel/Credits", "wait 1");
		string credits = run.Screen();
		Assert.Contains("playing=CreditsRoll", Shown(credits, "ForegroundHolder"));
		Assert.Null(Shown(credits, "OptionScreen(Clone)"));

		run.Run("tap CreditsHolder/ForegroundHolder", "wait 0.5");
		string closed = run.Screen();
		Assert.Null(Shown(closed, "CreditsScreen(Clone)"));
		Assert.NotNull(Shown(closed, "OptionScreen(Clone)"));

		// Shown again, the roll starts over and closes the screen by itself when it ends (10 s).
		run.Run("tap " + OPTIONS + "AboutLabel/Credits", "wait 9");
		Assert.NotNull(Shown(run.Screen(), "CreditsScreen(Clone)"));
		run.Run("wait 1.5");
		string ended = run.Screen();
		Assert.Null(Shown(ended, "CreditsScreen(Clone)"));
		Assert.NotNull(Shown(ended, "OptionScreen(Clone)"));
	}

	[Fact]
	public void TheMiniTutorialWalksItsFivePagesAndBackCloses()
	{
		GameRun run = Title();
		run.Run("tap Buttons/TutorialButtonHolder/TutorialButton", "wait 1");
		string first = run.Screen();
		Assert.Contains("sprite=Header1", Shown(first, "Header"));
		// Page one has no PrevButton; after page five the NextButton is gone.
		Assert.Null(Shown(first, "PrevButton"));
		Assert.Null(Shown(first, "TitleScreen(Clone)"));

		// Each Next tap advances one page, and the header, text and picture sprites all carry that
		// page's number.
		for (int page = 2; page <= 5; page++)
		{
			run.Run("tap " + TUTORIAL + "ForegroundHolder/NextButton", "wait 0.5");
			string shown = run.Screen();
			Assert.Contains("sprite=Header" + page, Shown(shown, "Header"));
			Assert.Contains("sprite=Text" + page, Shown(shown, "Text"));
			Assert.Contains("sprite=Picture" + page, Shown(shown, "Picture"));
		}
		Assert.Null(Shown(run.Screen(), "NextButton"));

		run.Run("tap " + TUTORIAL + "ForegroundHolder/PrevButton", "wait 0.5");
		string fourth = run.Screen();
		Assert.Contains("sprite=Header4", Shown(fourth, "Header"));
		Assert.NotNull(Shown(fourth, "NextButton"));

		run.Run("tap " + TUTORIAL + "BackButtonHolder/BackButton", "wait 1");
		string title = run.Screen();
		Assert.NotNull(Shown(title, "TitleScreen(Clone)"));
		Assert.Null(Shown(title, "MiniTutorialScreen(Clone)"));
	}

	[Fact]
	public void TheMiniTutorialReopenedAfterTheLastPageStartsAgainAtPageOne()
	{
		GameRun run = Title();
		run.Run("tap Buttons/TutorialButtonHolder/TutorialButton", "wait 1");
		// The tutorial is closed from page five, so reopening it must show that the page count
		// resets to one.
		for (int page = 2; page <= 5; page++)
			run.Run("tap " + TUTORIAL + "ForegroundHolder/NextButton", "wait 0.5");
		run.Run("tap " + TUTORIAL + "BackButtonHolder/BackButton", "wait 1",
			"tap Buttons/TutorialButtonHolder/TutorialButton", "wait 1");
		string reopened = run.Screen();
		Assert.Contains("sprite=Header1", Shown(reopened, "Header"));
		Assert.Null(Shown(reopened, "PrevButton"));

		run.Run("tap " + TUTORIAL + "ForegroundHolder/NextButton", "wait 0.5");
		Assert.Contains("sprite=Header2", Shown(run.Screen(), "Header"));
	}

	[Fact]
	public void TheAchievementButtonShowsTheAchievementsList()
	{
		GameRun run = Title();
		// The check relies on the static SocialManager already being authenticated once the title
		// is reached.
		Assert.True(SocialManager.Instance.IsAuthenticated());
		string output = run.Run("tap Buttons/AchievementButton", "wait 0.5");
		// The list shows 13 entries in the log, and the title stays open behind it.
		Assert.Contains("[PlayGames] Achievements (13):", output);
		Assert.Contains("ACHIEVEMENT_ID_FIRST_AID", output);
		Assert.NotNull(Shown(run.Screen(), "TitleScreen(Clone)"));
	}

	[Fact]
	public void EscapeClosesASubScreenAndQuitsFromTheTitle()
	{
		GameRun run = Title();
		// Escape from the credits goes back to the settings screen, not to the title, so each
		// press closes only one screen.
		run.Run("tap Buttons/SettingsButton", "wait 1", "tap " + OPTIONS + "AboutLabel/Credits", "wait 1", "key Escape", "wait 0.5");
		Assert.NotNull(Shown(run.Screen(), "OptionScreen(Clone)"));
		run.Run("key Escape", "wait 0.5");
		Assert.NotNull(Shown(run.Screen(), "TitleScreen(Clone)"));
		run.Run("tap Buttons/TutorialButtonHolder/TutorialButton", "wait 1", "key Escape", "wait 0.5");
		string title = run.Screen();
		Assert.NotNull(Shown(title, "TitleScreen(Clone)"));
		Assert.Null(Shown(title, "MiniTutorialScreen(Clone)"));
		// No sub-screen escape sets Quit; only Escape on the title itself does, and the check is
		// made with no wait after the key.
		Assert.False(run.Quit);

		run.Run("key Escape");
		Assert.True(run.Quit);
	}
}
