/*
 * Tests what survives between runs: the progress saved in SavedData/SaveData.bin, read back by a
 * new GameRun on the same DataFolder, and a save made up by WriteSave. Each test also reads the
 * output that Run returns or the Screen listing, for the banner lines, the music object and the
 * URLTester line. The banner assertions expect each Run call to return only the lines of its own
 * commands. The "engine" collection keeps these tests in sequence with the others that share
 * LevelManager.Instance.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The banner as the title side shows and hides it, the progress saved in SavedData/SaveData.bin and
/// read back at the next start, and the scene hooks SampleSound and URLTester.
/// </summary>
[Collection("engine")]
public class ProgressTests
{
	static string Shown(string screen, string name)
	{
		// Indentation is trimmed, so an object at any depth matches. The result is the first line
		// for that name, or null when none is listed.
		return screen.Split('\n').Select(l => l.TrimStart()).FirstOrDefault(l => l.StartsWith(name + " ("));
	}

	static string[] BannerChanges(string output)
	{
		// Only exact banner lines are kept, in the order they came out.
		return output.Split('\n').Where(l => l == "[AdMob] Banner shown" || l == "[AdMob] Banner hidden").ToArray();
	}

	/// <summary>
	/// The order must be the same as the order of BodyStatus in a save, since whole arrays are
	/// compared against it.
	/// </summary>
	static readonly LevelManager.BODY[] s_bodyParts =
	{
		LevelManager.BODY.HEAD, LevelManager.BODY.TORSO, LevelManager.BODY.LEFT_ARM,
		LevelManager.BODY.RIGHT_ARM, LevelManager.BODY.LEFT_LEG, LevelManager.BODY.RIGHT_LEG,
	};

	[Fact]
	public void TheBannerIsShownOnTheTitleAndHiddenInSettingsMiniTutorialAndLevelSelect()
	{
		GameRun run = new GameRun();
		// Exactly one "shown" line is expected while the title comes up.
		Assert.Equal(new[] { "[AdMob] Banner shown" }, BannerChanges(run.Run("wait 3")));
		Assert.Equal(new[] { "[AdMob] Banner hidden", "[AdMob] Banner shown" },
			BannerChanges(run.Run("tap Buttons/SettingsButton", "wait 1", "tap OptionHolder/OptionForeground/BackButtonHolder/BackButton", "wait 1")));
		Assert.Equal(new[] { "[AdMob] Banner hidden", "[AdMob] Banner shown" },
			BannerChanges(run.Run("tap Buttons/TutorialButtonHolder/TutorialButton", "wait 1", "tap MiniTutorialHolder/BackButtonHolder/BackButton", "wait 1")));
		Assert.Equal(new[] { "[AdMob] Banner hidden" }, BannerChanges(run.Run("tap Buttons/PlayButton", "wait 2")));
		Assert.Equal("LevelSelectScene", SceneManager.Instance.CurrentScene.ToString());
	}

	[Fact]
	public void ThePatientAndSoundSettingsSavedByTheGameComeBackAtTheNextStart()
	{
		GameRun run = new GameRun();
		// The tap on BGMButton changes a music setting that is saved. After the restart, the music
		// object playing no sound shows that the setting came back.
		run.Run("wait 3", "tap Buttons/SettingsButton", "wait 1", "tap OptionHolder/OptionForeground/AudioLabel/BGMButton", "wait 0.5",
			"tap OptionHolder/OptionForeground/BackButtonHolder/BackButton", "wait 1", "tap Buttons/PlayButton", "wait 3");
		Assert.True(LevelManager.Instance.isPatientChosen);
		string patient = Shown(run.Screen(), "IDText");
		float[] health = s_bodyParts.Select(b => LevelManager.Instance.GetBodyStatus(b)).ToArray();
		Assert.Contains(health, h => h < 10f);
		run.Shutdown();
		Assert.True(File.Exists(Path.Combine(run.DataFolder, "SavedData", "SaveData.bin")));

		GameRun again = new GameRun(run.DataFolder);
		again.Run("wait 3");
		Assert.True(LevelManager.Instance.isPatientChosen);
		Assert.Equal(health, s_bodyParts.Select(b => LevelManager.Instance.GetBodyStatus(b)).ToArray());
		Assert.DoesNotContain("sound=", Shown(again.Screen(), "bg001(Clone)"));
		again.Run("tap Buttons/PlayButton", "wait 3");
		Assert.Equal(patient, Shown(again.Screen(), "IDText"));
		Assert.Equal(health, s_bodyParts.Select(b => LevelManager.Instance.GetBodyStatus(b)).ToArray());
	}

	[Fact]
	public void LevelExperienceAndStatisticsOfASaveAreReadAtStart()
	{
		// A save as a game played for a while leaves it, written by the game's DataManager.
		string folder = GameRun.WriteSave(saved =>
		{
			saved.IsTutorialEnabled = false;
			saved.PlayerLevel = 5;
			saved.PlayerExperience = 40;
			saved.PatientLevel = 5;
			// Together with the kill-counter assertion below, this fixes the counter order:
			// bacteria, virus, allergens, parasites, hidden virus.
			saved.EnemiesKilled = new[] { 11, 12, 13, 14, 15 };
			saved.TotalEnemiesKilled = 65;
			saved.PatientKills = 2;
			saved.BodyFailed = new[] { 1, 0, 3, 0 };
			saved.IsPatientChosen = true;
			saved.BodyStatus = new[] { 10f, 4f, 10f, 10f, 1.5f, 10f };
			saved.PatientName = "ABC-12345";
		});

		GameRun run = new GameRun(folder);
		run.Run("wait 3");
		LevelManager level = LevelManager.Instance;
		Assert.Equal(5, level.Level);
		Assert.Equal(40, level.Experience);
		Assert.Equal(new[] { 11, 12, 13, 14, 15 },
			new[] { level.BacteriaKilled, level.VirusKilled, level.AllergensKilled, level.ParasitesKilled, level.HiddenVirusKilled });
		Assert.Equal(65, level.TotalEnemiesKilled);
		Assert.Equal(2, level.DeadPatientNumber);
		// Of BodyFailed {1, 0, 3, 0}, only the third entry holds 3, so ArmsFailed reads that slot.
		Assert.Equal(3, level.ArmsFailed);
		Assert.Equal(new[] { 10f, 4f, 10f, 10f, 1.5f, 10f }, s_bodyParts.Select(b => level.GetBodyStatus(b)).ToArray());

		run.Run("tap Buttons/PlayButton", "wait 3");
		string levelSelect = run.Screen();
		Assert.Contains("text=\"ABC-12345\"", Shown(levelSelect, "IDText"));
		Assert.Contains("text=\"05\"", Shown(levelSelect, "LevelText"));
	}

	[Fact]
	public void SampleSoundPlaysTheMenuMusicThroughAFreshSoundManager()
	{
		GameRun run = new GameRun();
		run.Run("wait 0.5");
		// Without SampleSound, no bg001 object exists half a second into the splash, so the one
		// found later must come from the added script.
		Assert.Null(Shown(run.Screen(), "bg001(Clone)"));
		run.Run("add SampleSound", "wait 0.5");
		string splash = run.Screen();
		Assert.Contains("Scene: SplashScene", splash);
		Assert.Contains("sound=bg001", Shown(splash, "bg001(Clone)"));
	}

	[Fact]
	public void UrlTesterOpensItsAddressOnceOnly()
	{
		GameRun run = new GameRun();
		string output = run.Run("wait 0.5", "add URLTester", "wait 2");
		// After two seconds, there must still be just one OpenURL line.
		Assert.Equal(new[] { "[OpenURL] http://google.com" }, output.Split('\n').Where(l => l.StartsWith("[OpenURL]")).ToArray());
	}
}
