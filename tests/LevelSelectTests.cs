/*
 * Drives the level select end to end, starting from a save that Boot writes through
 * GameRun.WriteSave with the tutorial off. A GameRun on that folder takes scripted commands (wait,
 * tap, press, move, release, key) through Run. Results are read two ways: Shown parses the Screen
 * listing into a map of slash-joined object paths to their attribute text, and Scene,
 * DataManager.Instance and LevelManager.Instance read the live singletons directly. The path
 * constants must match the listed object names exactly. The shared "engine" collection keeps these
 * tests from running in parallel with the other tests that use the same static singletons.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The level select (jobs 2 and 5), driven from the title as a player does, on a save whose tutorial
/// is over (the game writes IsTutorialEnabled = false once the tutorial ends).
/// </summary>
[Collection("engine")]
public class LevelSelectTests
{
	/// <summary>
	/// VIEW is the root name of the level-select view in the listing, and every other path is built
	/// on it. The constants that end in '/' take a child name appended directly, as in PARTS +
	/// "head".
	/// </summary>
	const string VIEW = "LevelSelectScreen(Clone)";
	const string BODY = VIEW + "/BodyPanelHolder/BodyPanel";
	const string PARTS = BODY + "/Body/";
	const string STATS = VIEW + "/LeftPanelHolder/LeftPanel/StatsWindow";
	const string WBC = STATS + "/WhiteBloodCells/";
	const string WBC_WINDOW = VIEW + "/LeftPanelHolder/LeftPanel/BestiaryWindow";
	const string RIGHT = VIEW + "/RightPanelHolder/RightPanel";
	const string PATHOGEN_WINDOW = RIGHT + "/BestiaryWindow";
	const string PATHOGENS = RIGHT + "/PathogenWindow/Phatogens/";
	const string ATP = STATS + "/Powerup/Immunity/";
	const string LEVEL = STATS + "/LevelupPanel/";
	const string SOUNDS = "SoundBase/";

	/// <summary>A data folder holding a save written by the game's DataManager with the tutorial over.</summary>
	static GameRun Boot(int level = 1, int experience = 0)
	{
		// The save is written before the GameRun is constructed on its folder, so the game reads
		// these values at start.
		return new GameRun(GameRun.WriteSave(data =>
		{
			data.IsTutorialEnabled = false;
			data.PlayerLevel = level;
			data.PlayerExperience = experience;
		}));
	}

	/// <summary>From the title into the level select, until the patient has beamed down.</summary>
	static GameRun Open(int level = 1, int experience = 0)
	{
		GameRun run = Boot(level, experience);
		// The first wait lets the title screen come up before its PlayButton is tapped.
		run.Run("wait 3", "tap TitleScreen(Clone)/Buttons/PlayButton", "wait 2");
		return run;
	}

	/// <summary>The `screen` listing as object path → what it shows; inactive objects are absent.</summary>
	static Dictionary<string, string> Shown(GameRun run)
	{
		Dictionary<string, string> shown = new Dictionary<string, string>();
		List<string> path = new List<string>();
		// One listing line is indentation, then the name, then " (x, y)", then attributes. For
		// example, "  BodyPanel (1.0, -2.5) state=\"Idle 0\"" gives depth 1, the name BodyPanel
		// and the value state="Idle 0". The name group is lazy and needs a space before the
		// parenthesis, so a name like "TitleScreen(Clone)" stays whole.
		Regex line = new Regex(@"^( *)(.+?) \(-?[\d.]+, -?[\d.]+\)(.*)$");
		foreach (string text in run.Screen().Split('\n'))
		{
			Match m = line.Match(text);
			if (!m.Success)
				continue;
			// Two spaces make one level. The path is cut back to its first depth entries before
			// the name is added, so it always holds the object's ancestors. After "A" at depth 0,
			// "  B" gives "A/B", and a later "C" at depth 0 gives just "C". This assumes no line
			// is more than one level deeper than the line before it.
			int depth = m.Groups[1].Length / 2;
			path.RemoveRange(depth, path.Count - depth);
			path.Add(m.Groups[2].Value);
			// TryAdd keeps the first object listed under a path, so later siblings with the same
			// name are not seen. An object with nothing after its position maps to "".
			shown.TryAdd(string.Join("/", path), m.Groups[3].Value.Trim());
		}
		return shown;
	}

	/// <summary>Where the `screen` listing shows the first object of that path.</summary>
	static string Position(GameRun run, string path)
	{
		// The line is not trimmed, so only an unindented, top-level object such as VIEW can match.
		// The text after the name is cut at the first ')' and the ')' is added back, giving for
		// example "(2.8, 0.0)". First throws when no line matches.
		return run.Screen().Split('\n').First(l => l.StartsWith(path + " (")).Substring(path.Length + 1).Split(')')[0] + ")";
	}

	static string Text(string text)
	{
		// This builds the attribute as the listing prints it. Passed "(.*)", it becomes a pattern
		// that captures the shown text.
		return "text=\"" + text + "\"";
	}

	static string Scene()
	{
		return SceneManager.Instance.CurrentScene.GetType().Name;
	}

	static string FirstLine(string text)
	{
		return text.Split('\n')[0];
	}

	[Fact]
	public void PlayShowsTheButtonsPressThenTheLevelSelect()
	{
		GameRun run = Boot();
		// No wait follows the tap, so the listing still shows the title with the button in its
		// Clicked state. Only after "wait 1" is the level select up.
		run.Run("wait 3", "tap TitleScreen(Clone)/Buttons/PlayButton");
		Dictionary<string, string> shown = Shown(run);
		Assert.Contains("state=\"Clicked\"", shown["TitleScreen(Clone)/Buttons/PlayButton"]);

		run.Run("wait 1");
		shown = Shown(run);
		Assert.Equal("LevelSelectScene", Scene());
		Assert.True(shown.ContainsKey(VIEW));
		Assert.False(shown.ContainsKey("TitleScreen(Clone)"));
	}

	[Fact]
	public void ANewPatientBeamsDownWithANameAndTheInfectedPartColoured()
	{
		GameRun run = Boot();
		// Half a second after Play, the body is still in its BeamDown state and the se016 sound
		// object exists under SoundBase.
		run.Run("wait 3", "tap TitleScreen(Clone)/Buttons/PlayButton", "wait 0.5");
		Dictionary<string, string> shown = Shown(run);
		Assert.Contains("state=\"BeamDown\"", shown[BODY]);
		Assert.Contains("sound=se016", shown[SOUNDS + "se016(Clone)"]);

		run.Run("wait 2");
		shown = Shown(run);
		Assert.Contains("state=\"Idle 0\"", shown[BODY]);
		// The ID is taken out of the text attribute and must match both the three-dash-five
		// pattern and the name DataManager holds.
		string name = Regex.Match(shown[STATS + "/PatientID/IDText"], Text("(.*)")).Groups[1].Value;
		Assert.Matches("^[A-Z0-9]{3}-[A-Z0-9]{5}$", name);
		Assert.Equal(name, DataManager.Instance.PatientName);

		// A level-1 patient has only the head infected, between 2.5 and 5: yellow by its health, full red.
		float yellow = (LevelManager.Instance.GetBodyStatus(LevelManager.BODY.HEAD) - 2.5f) / 7.5f;
		// Worked example: a head health of 4 gives (4 - 2.5) / 7.5 = 0.2, shown as "0.2" because
		// the "0.##" format drops trailing zeros. A health of 5 gives 0.33.
		Assert.Equal("sprite=none alpha=" + yellow.ToString("0.##"), shown[PARTS + "head/Yellow"]);
		Assert.Equal("sprite=none", shown[PARTS + "head/Red"]);
		foreach (string part in new[] { "torso", "left arm", "right arm", "left leg", "right leg" })
		{
			foreach (string colour in new[] { "Green", "Yellow", "Red" })
				Assert.Equal("sprite=none alpha=0", shown[PARTS + part + "/" + colour]);
		}
		Assert.True(shown.ContainsKey(VIEW + "/NoSelected"));
	}

	[Fact]
	public void OnlyAnInfectedPartIsSelectedOnceThePatientIsDownAndTappingItAgainClearsIt()
	{
		GameRun run = Boot();
		run.Run("wait 3", "tap TitleScreen(Clone)/Buttons/PlayButton", "wait 0.5");
		Assert.Contains("state=\"BeamDown\"", Shown(run)[BODY]);
		// This tap comes while the body is still beaming down, so only se002 plays and no Target
		// appears.
		run.Run("tap " + PARTS + "head");
		Dictionary<string, string> shown = Shown(run);
		Assert.True(shown.ContainsKey(SOUNDS + "se002(Clone)"));
		Assert.False(shown.ContainsKey(PARTS + "Target"));

		// The torso is not infected at level 1, so tapping it leaves ChosenMap at NONE.
		run.Run("wait 2", "tap " + PARTS + "torso");
		shown = Shown(run);
		Assert.Equal(LevelManager.BODY.NONE, LevelManager.Instance.ChosenMap);
		Assert.False(shown.ContainsKey(PARTS + "Target"));
		Assert.True(shown.ContainsKey(VIEW + "/NoSelected"));

		run.Run("tap " + PARTS + "head");
		shown = Shown(run);
		Assert.Equal(LevelManager.BODY.HEAD, LevelManager.Instance.ChosenMap);
		Assert.Equal("playing=TargetLock", shown[PARTS + "Target"]);
		Assert.True(shown.ContainsKey(SOUNDS + "se001(Clone)"));
		Assert.False(shown.ContainsKey(VIEW + "/NoSelected"));

		// The same infected part tapped a second time clears the choice and brings NoSelected
		// back.
		run.Run("wait 0.5", "tap " + PARTS + "head");
		shown = Shown(run);
		Assert.Equal(LevelManager.BODY.NONE, LevelManager.Instance.ChosenMap);
		Assert.False(shown.ContainsKey(PARTS + "Target"));
		Assert.True(shown.ContainsKey(VIEW + "/NoSelected"));
	}

	[Fact]
	public void SwipesOpenTheBestiaryPagesWhoseEntriesShowTheirNameOrUnknown()
	{
		// At level 3 basophils and allergens are known; lymphocytes and parasites are not yet.
		GameRun run = Open(3);
		BeastiaryDatabase database = new BeastiaryDatabase();

		// A swipe of 50 pixels leaves the view at (0.0, 0.0). A 200-pixel swipe to the right moves
		// it to (2.8, 0.0), the white-blood-cell page.
		run.Run("press 400 200", "move 450 200", "release", "wait 1");
		Assert.Equal("(0.0, 0.0)", Position(run, VIEW));

		run.Run("press 400 200", "move 600 200", "release", "wait 1");
		Assert.Equal("(2.8, 0.0)", Position(run, VIEW));
		Dictionary<string, string> shown = Shown(run);
		Assert.Equal("state=\"Shown\"", shown[WBC_WINDOW]);
		Assert.Equal("sprite=NEUTRO", shown[WBC_WINDOW + "/Image"]);
		Assert.Equal(Text(database.GetBeastiaryName(BeastiaryDatabase.Beastiary.NEUTRO)), shown[WBC_WINDOW + "/Name"]);

		run.Run("tap " + WBC + "Baso", "wait 1");
		shown = Shown(run);
		Assert.Equal("sprite=BASO", shown[WBC_WINDOW + "/Image"]);
		Assert.Equal(Text(database.GetBeastiaryName(BeastiaryDatabase.Beastiary.BASO)), shown[WBC_WINDOW + "/Name"]);
		// The listing shows the first line of a text of several.
		Assert.Equal("text=\"" + FirstLine(database.GetBeastiaryDesc(BeastiaryDatabase.Beastiary.BASO)), shown[WBC_WINDOW + "/Description"]);

		run.Run("tap " + WBC + "Lympho", "wait 1");
		shown = Shown(run);
		Assert.Equal(Text("???"), shown[WBC_WINDOW + "/Name"]);
		Assert.Equal(Text("???"), shown[WBC_WINDOW + "/Description"]);
		Assert.Equal("sprite=unidentified_wbc_v2", shown[WBC_WINDOW + "/Image"]);
		// An unknown entry changes both the window image and the list icon to their unidentified
		// sprites.
		Assert.Equal("sprite=unidentified_wbc", shown[WBC + "Lympho/LYMPHO"]);

		// Two leftward swipes are needed from the right-hand page. The first returns the view to
		// (0.0, 0.0), and the second reaches (-2.8, 0.0), the pathogen page.
		run.Run("press 600 200", "move 400 200", "release", "wait 1", "press 600 200", "move 400 200", "release", "wait 1");
		Assert.Equal("(-2.8, 0.0)", Position(run, VIEW));
		shown = Shown(run);
		Assert.Equal("state=\"Hidden\"", shown[WBC_WINDOW]);
		Assert.Equal("state=\"Shown\"", shown[PATHOGEN_WINDOW]);
		Assert.Equal(Text(database.GetBeastiaryName(BeastiaryDatabase.Beastiary.BACTERIA)), shown[PATHOGEN_WINDOW + "/Name"]);

		run.Run("tap " + PATHOGENS + "Allergen", "wait 1");
		shown = Shown(run);
		Assert.Equal("sprite=ALLERGEN", shown[PATHOGEN_WINDOW + "/Image"]);
		Assert.Equal(Text(database.GetBeastiaryName(BeastiaryDatabase.Beastiary.ALLERGEN)), shown[PATHOGEN_WINDOW + "/Name"]);

		run.Run("tap " + PATHOGENS + "Parasite", "wait 1");
		shown = Shown(run);
		Assert.Equal(Text("???"), shown[PATHOGEN_WINDOW + "/Name"]);
		Assert.Equal("sprite=unidentified_enemy_v2", shown[PATHOGEN_WINDOW + "/Image"]);
		Assert.Equal("sprite=unidentified_enemy", shown[PATHOGENS + "Parasite/RINGWORM"]);
	}

	[Fact]
	public void TheATPButtonAndTheExplanationToggleTheExplanation()
	{
		GameRun run = Open();
		Assert.False(Shown(run).ContainsKey(ATP + "Explanation"));

		run.Run("tap " + ATP + "ATPButton", "wait 0.5");
		Assert.True(Shown(run).ContainsKey(ATP + "Explanation"));

		run.Run("tap " + ATP + "Explanation", "wait 0.5");
		Assert.False(Shown(run).ContainsKey(ATP + "Explanation"));
	}

	[Fact]
	public void TheLevelTextAndExperienceBarShowTheSavedLevel()
	{
		// Level 5 needs 210 XP: 105 fills 16 of the 33 steps of a level, the 16th segment sprite.
		GameRun run = Open(5, 105);
		run.Run("wait 1");
		Dictionary<string, string> shown = Shown(run);
		Assert.Equal(Text("05"), shown[LEVEL + "LevelText"]);
		// The segment sprites count from 0, so the 16th segment is XPBar_Color_15. The level text
		// is padded to two digits.
		Assert.Equal("sprite=XPBar_Color_15", shown[LEVEL + "XPBarColored"]);
		Assert.Equal(Text("108 XP"), shown[LEVEL + "RemainingXP"]);
	}

	[Fact]
	public void FightDoesNothingWithNoPartChosenAndStartsTheRoundWithOne()
	{
		GameRun run = Open();
		// With no part chosen, Fight leaves the scene unchanged. Once the head is tapped, the same
		// button loads GameScene and the view goes away.
		run.Run("tap " + RIGHT + "/FightButton", "wait 1");
		Assert.Equal("LevelSelectScene", Scene());

		run.Run("tap " + PARTS + "head", "tap " + RIGHT + "/FightButton", "wait 1");
		Assert.Equal("GameScene", Scene());
		Assert.False(Shown(run).ContainsKey(VIEW));
	}

	[Fact]
	public void BackAndEscapeReturnToTheTitle()
	{
		GameRun run = Open();
		// The back button lives under PathogenWindow. The Escape key, tried afterwards, must lead
		// to the title in the same way.
		run.Run("tap " + RIGHT + "/PathogenWindow/BackButton", "wait 1");
		Assert.Equal("TitleScene", Scene());
		Dictionary<string, string> shown = Shown(run);
		Assert.True(shown.ContainsKey("TitleScreen(Clone)"));
		Assert.False(shown.ContainsKey(VIEW));

		run.Run("tap TitleScreen(Clone)/Buttons/PlayButton", "wait 2", "key Escape", "wait 1");
		Assert.Equal("TitleScene", Scene());
		Assert.False(Shown(run).ContainsKey(VIEW));
	}

	[Fact]
	public void ThePatientIsKeptBackFromTheTitleAndAfterARestart()
	{
		GameRun run = Open();
		string patient = Shown(run)[STATS + "/PatientID/IDText"];
		float head = LevelManager.Instance.GetBodyStatus(LevelManager.BODY.HEAD);

		// Coming back from the title must not replay BeamDown, and the same ID must be shown.
		run.Run("key Escape", "wait 1", "tap TitleScreen(Clone)/Buttons/PlayButton", "wait 0.5");
		Dictionary<string, string> shown = Shown(run);
		Assert.DoesNotContain("BeamDown", shown[BODY]);
		Assert.Equal(patient, shown[STATS + "/PatientID/IDText"]);
		run.Shutdown();

		// Shutdown comes first so the save in DataFolder is complete before a second GameRun reads
		// it. After this, LevelManager.Instance belongs to the restarted run, which is why head
		// was read beforehand.
		GameRun restarted = new GameRun(run.DataFolder);
		restarted.Run("wait 3", "tap TitleScreen(Clone)/Buttons/PlayButton", "wait 2");
		Assert.Equal(patient, Shown(restarted)[STATS + "/PatientID/IDText"]);
		Assert.Equal(head, LevelManager.Instance.GetBodyStatus(LevelManager.BODY.HEAD));
	}

	[Fact]
	public void AfterALostRoundTheBarDrainsIntoTheLevelBelow()
	{
		// Level 2 with no experience: giving up a round costs experience and so a level. The bar
		// shows level 2 under the result, then drains past the level's first segment to level 1.
		GameRun run = Open(2, 0);
		LevelManager.BODY infected = new[] { LevelManager.BODY.HEAD, LevelManager.BODY.TORSO, LevelManager.BODY.LEFT_ARM,
			LevelManager.BODY.RIGHT_ARM, LevelManager.BODY.LEFT_LEG, LevelManager.BODY.RIGHT_LEG }.First(LevelManager.Instance.IsMapInfected);
		// This turns the enum name into the child name in the view. For example, LEFT_ARM becomes
		// "left arm".
		string part = infected.ToString().ToLower().Replace('_', ' ');
		const string PAUSE = "Game Manager/PlayerManager/PauseScreen(Clone)/";
		// The steps are: choose the part, Fight, pause with Escape, Home, then Yes to give the
		// round up and return to the level select.
		run.Run("tap " + PARTS + part, "tap " + RIGHT + "/FightButton", "wait 2", "key Escape", "wait 0.5",
			"tap " + PAUSE + "PauseObjects/HomeButton", "wait 0.5", "tap " + PAUSE + "PopupObjects/YesButton", "wait 2");
		Assert.Equal("LevelSelectScene", Scene());
		// The saved level has already dropped to 1 while the level text still reads "02". The text
		// only reaches "01" after a tap past the result and the bar's drain.
		Assert.Equal(1, DataManager.Instance.PlayerLevel);
		Dictionary<string, string> shown = Shown(run);
		Assert.Equal("sprite=BodyPartFailed", shown[VIEW + "/ResultScreen/Result"]);
		Assert.Equal(Text("02"), shown[LEVEL + "LevelText"]);

		run.Run("press 300 300", "release", "wait 3");
		shown = Shown(run);
		Assert.Equal(Text("01"), shown[LEVEL + "LevelText"]);
	}
}
