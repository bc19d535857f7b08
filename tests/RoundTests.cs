using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// A round on a body part, from the start command: the fight, placing and moving cells, battles,
/// the pause screen and the end of the round back in the level select.
/// </summary>
[Collection("engine")]
public class RoundTests
{
	const string HUD = "PlayerManager/HUD(Clone)/Root/";
	const string CELL_BUTTON = HUD + "BG Root/BG/WBC_Panels/NonButton/WBC_";
	const string SPAWN = HUD + "Spawn Points/Spawn";
	const string EXPAND = HUD + "BG Root/BG/ExpandButton";
	const string PAUSE = HUD + "Buttons/Pause_Button";
	const string CELLS = HUD + "Body/Cells/";
	const string PAUSE_SCREEN = "PlayerManager/PauseScreen(Clone)/";

	// Body parts in the order of the saved body status.
	const int HEAD = 0, TORSO = 1, LEFT_ARM = 2, RIGHT_ARM = 3, LEFT_LEG = 4, RIGHT_LEG = 5;

	/// <summary>
	/// A player of the given level, tutorial done, with a patient of that level whose given parts
	/// are infected (status 3 of 10) and the others healthy: the save such a player leaves behind.
	/// </summary>
	static GameRun Boot(int level, params int[] infected)
	{
		float[] status = { 10f, 10f, 10f, 10f, 10f, 10f };
		foreach (int part in infected)
			status[part] = 3f;
		return new GameRun(GameRun.WriteSave(data =>
		{
			data.IsTutorialEnabled = false;
			data.PlayerLevel = level;
			data.IsPatientChosen = true;
			data.PatientLevel = level;
			data.PatientName = "RTS-0000";
			data.InfectionRate = Mathf.Clamp((float)Math.Ceiling(level / 3.0) * 0.5f, 0.5f, 3f);
			data.BodyStatus = status;
		}));
	}

	/// <summary>Title, level select, the body part, Fight.</summary>
	static void Fight(GameRun run, string bodyPart)
	{
		run.Run("wait 3", "tap Buttons/PlayButton", "wait 2",
			"tap BodyPanelHolder/BodyPanel/Body/" + bodyPart, "wait 1",
			"tap RightPanelHolder/RightPanel/FightButton", "wait 2");
		Assert.IsType<GameScene>(SceneManager.Instance.CurrentScene);
	}

	/// <summary>Picks a cell type on the HUD (1 NEUTRO .. 5 MONO) and taps a spawn point.</summary>
	static void PlaceCell(GameRun run, int cellButton, int spawnPoint)
	{
		run.Run("tap " + CELL_BUTTON + cellButton, "wait 0.5", "tap " + SPAWN + spawnPoint);
	}

	/// <summary>The save as a new start of the game reads it.</summary>
	static DataManager Saved(GameRun run)
	{
		run.Shutdown();
		return GameRun.ReadSave(run.DataFolder);
	}

	/// <summary>Fights on the head and wins: a neutrophil dragged onto the loop the bacteria goes round.</summary>
	static void WinOnTheHead(GameRun run)
	{
		Fight(run, "head");
		PlaceCell(run, 1, 1);
		string screen = run.Run("wait 1.5", "screen");
		Vector2 cell = Position(screen, "NEUTRO"), v1 = Position(screen, "V1");
		DragSelectedCell(run, v1.x - cell.x, v1.y - cell.y);
		Assert.True(WaitForLevelSelect(run, 30), "the round did not end");
	}

	/// <summary>
	/// Drags the selected cell (zoomed in on it) by a distance in the world: strokes from a corner
	/// of the screen, away from the cell in its centre and from the HUD buttons.
	/// </summary>
	static void DragSelectedCell(GameRun run, float dx, float dy)
	{
		float pixelsPerUnit = Screen.height / (2f * Camera.main.orthographicSize);
		float px = dx * pixelsPerUnit, py = dy * pixelsPerUnit;
		int strokes = (int)Math.Ceiling(Math.Max(Math.Abs(px), Math.Abs(py)) / 400f);
		float sx = px / Math.Max(strokes, 1), sy = py / Math.Max(strokes, 1);
		for (int i = 0; i < strokes; i++)
		{
			float x = sx >= 0 ? 150 : 1130, y = sy >= 0 ? 150 : 570;
			var lines = new List<string> { Point("press", x, y) };
			for (int step = 1; step <= 4; step++)
				lines.Add(Point("move", x + sx * step / 4, y + sy * step / 4));
			lines.Add("release");
			run.Run(lines.ToArray());
		}
	}

	static string Point(string command, float x, float y)
	{
		return string.Format(CultureInfo.InvariantCulture, "{0} {1:F1} {2:F1}", command, x, y);
	}

	/// <summary>The lines of the listing that show an object of that name.</summary>
	static List<string> Lines(string screen, string name)
	{
		return screen.Split('\n').Where(l => l.TrimStart().StartsWith(name + " (")).ToList();
	}

	static string Line(string screen, string name)
	{
		List<string> lines = Lines(screen, name);
		Assert.True(lines.Count == 1, name + " shown " + lines.Count + " times");
		return lines[0];
	}

	/// <summary>World positions of the objects of that name, as the listing prints them.</summary>
	static List<Vector2> Positions(string screen, string name)
	{
		return Lines(screen, name).Select(l =>
		{
			Match m = Regex.Match(l, @"\((-?[\d.]+), (-?[\d.]+)\)");
			return new Vector2(float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture),
				float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture));
		}).ToList();
	}

	static Vector2 Position(string screen, string name)
	{
		List<Vector2> positions = Positions(screen, name);
		Assert.True(positions.Count == 1, name + " shown " + positions.Count + " times");
		return positions[0];
	}

	static void AssertNear(Vector2 expected, Vector2 actual, float tolerance = 0.11f)
	{
		Assert.True(Vector2.Distance(expected, actual) <= tolerance, "expected " + expected + ", was " + actual);
	}

	static bool WaitForLevelSelect(GameRun run, int seconds)
	{
		for (int i = 0; i < seconds && !(SceneManager.Instance.CurrentScene is LevelSelectScene); i++)
			run.Run("wait 1");
		return SceneManager.Instance.CurrentScene is LevelSelectScene;
	}

	/// <summary>Result shown by the level select after the round.</summary>
	static string ResultSprite(string screen)
	{
		return Regex.Match(Line(screen, "Result"), @"sprite=(\S+)").Groups[1].Value;
	}

	// Job 6: the fight on the chosen part shows the map, the HUD and the level's pathogens.
	[Fact]
	public void FightShowsTheMapTheHudWithItsCellButtonsAndTheLevelsPathogens()
	{
		GameRun run = Boot(1, HEAD);
		Fight(run, "head");

		string screen = run.Screen();
		Assert.Contains("BG (0.0, 0.0) sprite=HEAD", screen);
		Assert.Contains("text=\"10\"", Line(screen, "Resources"));
		Assert.Contains("text=\"ATP\"", Line(screen, "ATP"));
		// A level-1 patient: only the neutrophil button is unlocked, the others stay blank.
		Assert.Contains("sprite=NEUTRO", Line(screen, "WBC_1"));
		for (int i = 2; i <= 5; i++)
			Assert.Contains("sprite=none", Line(screen, "WBC_" + i));
		Vector2 bacteria = Position(screen, "BACTERIA");

		// A locked button selects nothing; an unlocked one shows the type and its cost.
		screen = run.Run("tap " + CELL_BUTTON + 2, "wait 0.5", "screen");
		Assert.Contains("text=\"\"", Line(screen, "Capacity"));
		screen = run.Run("tap " + CELL_BUTTON + 1, "wait 0.5", "screen");
		Assert.Contains("text=\"Cost: 5 ATP\"", Line(screen, "Capacity"));
		Assert.Contains("sprite=NEUTRO", Line(screen, "Cell Sprite"));

		Assert.True(Vector2.Distance(bacteria, Position(screen, "BACTERIA")) > 0.3f, "the bacteria does not move");
	}

	// Job 6 rests on the routes: a pathogen keeps to the route its type takes on the part's graph.
	[Fact]
	public void EachPathogenKeepsToTheRouteOfItsTypeOnThePartsGraph()
	{
		GameRun run = Boot(14, HEAD);
		Fight(run, "head");
		string screen = run.Screen();

		Vector2[] v = Enumerable.Range(0, 7).Select(i => Position(screen, "V" + i)).ToArray();
		// The head: a loop round the face 0..5 and a branch from the top (0, three neighbours) to 6
		// (one neighbour).
		var loop = new List<(Vector2, Vector2)>();
		for (int i = 0; i < 6; i++)
			loop.Add((v[i], v[(i + 1) % 6]));
		var graph = new List<(Vector2, Vector2)>(loop) { (v[0], v[6]) };

		List<Vector2> parasites = Positions(screen, "PARASITE");
		List<Vector2> viruses = Positions(screen, "HIDDEN_VIRUS");
		Assert.NotEmpty(parasites);
		Assert.NotEmpty(viruses);
		Assert.NotEmpty(Positions(screen, "BACTERIA"));
		Assert.NotEmpty(Positions(screen, "ALLERGEN"));
		Assert.NotEmpty(Positions(screen, "INVASION"));

		for (int t = 0; t < 4; t++)
		{
			screen = run.Run("wait 1.5", "screen");
			// The parasite stays on the branching node, the hidden virus on the leaf.
			Assert.All(Positions(screen, "PARASITE"), p => AssertNear(v[0], p));
			Assert.All(Positions(screen, "HIDDEN_VIRUS"), p => AssertNear(v[6], p));
			// Bacteria go round the loop; allergens and invasions walk paths of the graph.
			Assert.All(Positions(screen, "BACTERIA"), p => Assert.True(OnRoute(loop, p), "bacteria off the loop at " + p));
			Assert.All(Positions(screen, "ALLERGEN"), p => Assert.True(OnRoute(graph, p), "allergen off the graph at " + p));
			Assert.All(Positions(screen, "INVASION"), p => Assert.True(OnRoute(graph, p), "invasion off the graph at " + p));
		}
	}

	static bool OnRoute(List<(Vector2, Vector2)> edges, Vector2 p)
	{
		foreach ((Vector2 a, Vector2 b) in edges)
		{
			Vector2 ab = b - a;
			Vector2 ap = p - a;
			float t = Mathf.Clamp01((ap.x * ab.x + ap.y * ab.y) / (ab.x * ab.x + ab.y * ab.y));
			if (Vector2.Distance(a + ab * t, p) <= 0.11f)
				return true;
		}
		return false;
	}

	// Job 7: a spawn point takes a cell of the chosen type for its cost; without a type or ATP the
	// tap is refused with its sound.
	[Fact]
	public void PlacingACellTakesItsCostAndIsRefusedWithoutATypeOrEnoughATP()
	{
		GameRun run = Boot(1, HEAD);
		Fight(run, "head");

		string screen = run.Run("tap " + SPAWN + 1, "screen");
		Assert.Contains("sound=se017", screen); // failed spawn
		Assert.Empty(Lines(screen, "NEUTRO"));

		PlaceCell(run, 1, 1);
		screen = run.Screen();
		Assert.Contains("sound=se003", screen); // cell spawned
		AssertNear(Positions(screen, "Spawn1")[0], Position(screen, "NEUTRO"));
		Assert.Contains("text=\"5\"", Line(screen, "Resources"));

		// The view zooms in on the new cell and hides the panel: the expand button brings it back.
		run.Run("wait 1.5", "tap " + EXPAND, "wait 0.5");
		PlaceCell(run, 1, 2);
		screen = run.Screen();
		Assert.Equal(2, Lines(screen, "NEUTRO").Count);
		Assert.Contains("text=\"0\"", Line(screen, "Resources"));

		run.Run("wait 1.5", "tap " + EXPAND, "wait 0.5");
		PlaceCell(run, 1, 3);
		screen = run.Screen();
		Assert.Contains("sound=se006", screen); // out of ATP
		Assert.Equal(2, Lines(screen, "NEUTRO").Count);
		Assert.Contains("text=\"0\"", Line(screen, "Resources"));
	}

	// Job 7: the placed cell is selected and zoomed to; a drag moves it; a tap on it zooms out and
	// another zooms in again.
	[Fact]
	public void ASelectedCellIsZoomedToDraggedAndTappedToZoomOutAndInAgain()
	{
		GameRun run = Boot(1, HEAD);
		Fight(run, "head");
		Assert.Equal(3.2f, Camera.main.orthographicSize, 3);

		PlaceCell(run, 1, 1);
		string screen = run.Run("wait 1.5", "screen");
		Assert.Equal(0.7f, Camera.main.orthographicSize, 3);
		Assert.Single(Lines(screen, "indicator(Clone)"));
		Assert.Equal(-18.9f, Position(screen, "WBC_Panels").x, 1); // panel out of view
		Vector2 placed = Position(screen, "NEUTRO");

		DragSelectedCell(run, 0.6f, -0.4f);
		screen = run.Screen();
		AssertNear(placed + new Vector2(0.6f, -0.4f), Position(screen, "NEUTRO"));

		screen = run.Run("tap " + CELLS + "NEUTRO", "wait 1.5", "screen");
		Assert.Equal(3.2f, Camera.main.orthographicSize, 3);
		Assert.Empty(Lines(screen, "indicator(Clone)"));
		Assert.Equal(-8.9f, Position(screen, "WBC_Panels").x, 1);

		run.Run("tap " + CELLS + "NEUTRO", "wait 1.5");
		Assert.Equal(0.7f, Camera.main.orthographicSize, 3);
	}

	// Job 7: the HUD's expand button slides the cell panel out of view and back.
	[Fact]
	public void TheExpandButtonHidesAndShowsTheCellPanel()
	{
		GameRun run = Boot(1, HEAD);
		Fight(run, "head");

		string screen = run.Run("tap " + EXPAND, "wait 0.5", "screen");
		Assert.Equal(-18.9f, Position(screen, "WBC_Panels").x, 1);
		screen = run.Run("tap " + EXPAND, "wait 0.5", "screen");
		Assert.Equal(-8.9f, Position(screen, "WBC_Panels").x, 1);
	}

	// Job 7: a monocyte brought near a hidden virus makes it visible.
	[Fact]
	public void AMonocyteNearAHiddenVirusRevealsIt()
	{
		GameRun run = Boot(14, HEAD);
		Fight(run, "head");
		string screen = run.Screen();
		Assert.All(Lines(screen, "Sprite").Where(l => l.Contains("sprite=VIRUS")), l => Assert.Contains("alpha=0", l));
		Vector2 virus = Positions(screen, "HIDDEN_VIRUS")[0];

		PlaceCell(run, 5, 1);
		screen = run.Run("wait 1.5", "screen");
		// Beside the virus, close enough to see it but not to touch it.
		DragSelectedCell(run, virus.x - 0.7f - Position(screen, "MONO").x, virus.y - Position(screen, "MONO").y);
		screen = run.Run("wait 0.2", "screen");

		string shown = Lines(screen, "Sprite").Single(l => l.Contains("sprite=VIRUS"));
		float alpha = float.Parse(Regex.Match(shown, @"alpha=([\d.]+)").Groups[1].Value, CultureInfo.InvariantCulture);
		Assert.True(alpha > 0.05f, shown);
	}

	// Job 7: only the selected cell reveals; a monocyte left beside the virus does not once another,
	// too far to see it, is selected.
	[Fact]
	public void OnlyTheSelectedCellRevealsAHiddenVirus()
	{
		GameRun run = Boot(14, HEAD);
		Fight(run, "head");
		Vector2 virus = Positions(run.Screen(), "HIDDEN_VIRUS")[0];
		PlaceCell(run, 5, 1);
		Vector2 mono = Position(run.Run("wait 1.5", "screen"), "MONO");
		DragSelectedCell(run, virus.x - 0.7f - mono.x, virus.y - mono.y);
		Func<string, string> shown = screen => Lines(screen, "Sprite").Single(l => l.Contains("sprite=VIRUS"));
		Assert.EndsWith("alpha=0.12", shown(run.Run("wait 0.2", "screen")));

		run.Run("tap " + EXPAND, "wait 0.5");
		PlaceCell(run, 5, 2);
		Assert.EndsWith("alpha=0", shown(run.Run("wait 1.5", "screen")));
	}

	// Jobs 7 and 8: a cell meeting a pathogen fights it; the map cleared wins the round, which is
	// saved and shown in the level select.
	[Fact]
	public void ClearingTheMapWinsTheRoundHealsThePartAndRaisesTheLevel()
	{
		GameRun run = Boot(1, HEAD, TORSO);
		WinOnTheHead(run);
		string screen = run.Run("wait 1", "screen");
		Assert.Equal("BodyPartCleared", ResultSprite(screen));
		Assert.Single(Lines(screen, "FBButton"));
		// A tap puts the result away; the level shown then climbs to the new one.
		screen = run.Run("press 640 60", "release", "wait 4", "screen");
		Assert.Contains("text=\"02\"", Line(screen, "LevelText"));

		DataManager saved = Saved(run);
		Assert.Equal(2, saved.PlayerLevel); // 5 ATP left and a bacteria: 27 of the 25 needed
		Assert.Equal(1, saved.TotalEnemiesKilled);
		Assert.Equal(10f, saved.BodyStatus[HEAD]);
		Assert.Equal(2.5f, saved.BodyStatus[TORSO]); // still infected: lost the infection rate
		Assert.True(saved.IsPatientChosen);
	}

	// Jobs 8 and 11: the last infected part cleared cures the patient, and the result can be shared.
	[Fact]
	public void CuringThePatientShowsItAndTheShareButtonPostsToTheFeed()
	{
		GameRun run = Boot(1, HEAD);
		WinOnTheHead(run);
		string screen = run.Run("wait 1", "screen");
		Assert.Equal("PatientCured", ResultSprite(screen));
		string shared = run.Run("tap LevelSelectScreen(Clone)/ResultScreen/FBButton", "wait 2");
		Assert.Contains("[Facebook] Feed post 1", shared);
		Assert.Contains("level 2", shared);
	}

	// Job 11: a cured patient reaches the first-aid counter; the achievement is unlocked through the
	// Play Games stand-in and the title's achievement button lists it. The result screen shows the
	// banner, putting it away hides it.
	[Fact]
	public void CuringAPatientUnlocksAnAchievementThatTheTitleListsAndTheResultShowsTheBanner()
	{
		GameRun run = Boot(1, HEAD);
		Assert.DoesNotContain("unlocked: ACHIEVEMENT_ID_FIRST_AID", run.Output);
		WinOnTheHead(run);
		Assert.Contains("[PlayGames] Achievement unlocked: ACHIEVEMENT_ID_FIRST_AID", run.Output);
		Assert.EndsWith("[AdMob] Banner shown", run.Output.Split('\n').Last(l => l.StartsWith("[AdMob] Banner s") || l.StartsWith("[AdMob] Banner h")));

		Assert.Contains("[AdMob] Banner hidden", run.Run("press 640 60", "release", "wait 1"));
		string listed = run.Run("key Escape", "wait 3", "tap Buttons/AchievementButton", "wait 1");
		Assert.Contains("ACHIEVEMENT_ID_FIRST_AID: unlocked", listed);
	}

	// Job 8: with too little ATP left and no cell able to reach a pathogen (on the torso, each side
	// is its own), the round is lost.
	[Fact]
	public void NoCellAbleToActLosesTheRoundAndFailsThePart()
	{
		GameRun run = Boot(1, TORSO);
		Fight(run, "torso");
		bool bacteriaOnTheLeft = Position(run.Screen(), "BACTERIA").x < 0f;

		// Both neutrophils (all 10 ATP) on the other side, the outer point second.
		int first = bacteriaOnTheLeft ? 3 : 1;
		PlaceCell(run, 1, first);
		run.Run("wait 1.5", "tap " + EXPAND, "wait 0.5");
		PlaceCell(run, 1, first + 1);

		// The cell is placed when the tap is released, so the result stays up until the next tap.
		Assert.True(WaitForLevelSelect(run, 2), "the round did not end");
		string screen = run.Run("wait 1", "screen");
		Assert.Equal("BodyPartFailed", ResultSprite(screen));
		Assert.DoesNotContain("playing=FadeOut", Line(screen, "ResultScreen"));
		Assert.EndsWith("[AdMob] Banner shown", run.Output.Split('\n').Last(l => l.StartsWith("[AdMob] Banner s") || l.StartsWith("[AdMob] Banner h")));
		Assert.Contains("[AdMob] Banner hidden", run.Run("press 640 60", "release", "wait 0.5"));
		DataManager saved = Saved(run);
		Assert.Equal(1, saved.BodyFailed[TORSO]);
		Assert.Equal(0, saved.TotalEnemiesKilled);
	}

	// Job 9: the pause button and Escape pause the round; the pathogens wait until resume.
	[Fact]
	public void PauseStopsThePathogensUntilResume()
	{
		GameRun run = Boot(1, HEAD);
		Fight(run, "head");

		string screen = run.Run("tap " + PAUSE, "wait 0.5", "screen");
		Assert.Single(Lines(screen, "ResumeButton"));
		Assert.Empty(Lines(screen, "Pause_Button"));
		Vector2 paused = Position(screen, "BACTERIA");
		screen = run.Run("wait 1", "screen");
		Assert.Equal(paused, Position(screen, "BACTERIA"));

		screen = run.Run("tap " + PAUSE_SCREEN + "PauseObjects/ResumeButton", "wait 1", "screen");
		Assert.Empty(Lines(screen, "ResumeButton"));
		Assert.Single(Lines(screen, "Pause_Button"));
		Assert.True(Vector2.Distance(paused, Position(screen, "BACTERIA")) > 0.3f, "the bacteria does not move again");

		screen = run.Run("key Escape", "wait 0.5", "screen");
		Assert.Single(Lines(screen, "ResumeButton"));
		Vector2 again = Position(screen, "BACTERIA");
		Assert.Equal(again, Position(run.Run("wait 1", "screen"), "BACTERIA"));
	}

	// Job 9: the music and effects buttons of the pause screen switch each off and save it.
	[Fact]
	public void ThePauseScreensMusicAndEffectsButtonsSwitchOffAndAreSaved()
	{
		GameRun run = Boot(1, HEAD);
		Fight(run, "head");

		string screen = run.Run("key Escape", "wait 0.5", "screen");
		Assert.DoesNotContain("_OFF", Line(screen, "BGMButton"));
		Assert.DoesNotContain("_OFF", Line(screen, "SFXButton"));
		screen = run.Run("tap " + PAUSE_SCREEN + "PauseObjects/BGMButton", "wait 0.5",
			"tap " + PAUSE_SCREEN + "PauseObjects/SFXButton", "wait 0.5", "screen");
		Assert.Contains("_OFF", Line(screen, "BGMButton"));
		Assert.Contains("_OFF", Line(screen, "SFXButton"));

		DataManager saved = Saved(run);
		Assert.True(saved.IsBGMMuted);
		Assert.True(saved.IsSFXMuted);
	}

	// Job 9: home asks yes or no; no goes back to the pause screen, yes gives the round up and its
	// music gives way to the menu's.
	[Fact]
	public void HomeAsksYesOrNoAndYesGivesTheRoundUp()
	{
		GameRun run = Boot(1, HEAD);
		Fight(run, "head");
		Assert.Contains("sound=bg005", run.Screen()); // the round's music

		string screen = run.Run("key Escape", "wait 0.5", "tap " + PAUSE_SCREEN + "PauseObjects/HomeButton", "wait 0.5", "screen");
		Assert.Single(Lines(screen, "YesButton"));
		Assert.Single(Lines(screen, "NoButton"));
		Assert.Empty(Lines(screen, "ResumeButton"));

		screen = run.Run("tap " + PAUSE_SCREEN + "PopupObjects/NoButton", "wait 0.5", "screen");
		Assert.Empty(Lines(screen, "YesButton"));
		Assert.Single(Lines(screen, "ResumeButton"));
		Assert.IsType<GameScene>(SceneManager.Instance.CurrentScene);

		run.Run("tap " + PAUSE_SCREEN + "PauseObjects/HomeButton", "wait 0.5", "tap " + PAUSE_SCREEN + "PopupObjects/YesButton", "wait 1");
		Assert.IsType<LevelSelectScene>(SceneManager.Instance.CurrentScene);
		screen = run.Run("wait 1", "screen");
		Assert.Equal("BodyPartFailed", ResultSprite(screen));
		Assert.DoesNotContain("bg005", screen);
		Assert.Contains("sound=bg001", screen);
		Assert.Equal(1, Saved(run).BodyFailed[HEAD]);
	}

	// Job 8: a round lost when every part is already critical loses the patient.
	[Fact]
	public void LosingWithEveryPartCriticalLosesThePatient()
	{
		GameRun run = Boot(1, HEAD, TORSO, LEFT_ARM, RIGHT_ARM, LEFT_LEG, RIGHT_LEG);
		Fight(run, "head");
		run.Run("key Escape", "wait 0.5", "tap " + PAUSE_SCREEN + "PauseObjects/HomeButton", "wait 0.5",
			"tap " + PAUSE_SCREEN + "PopupObjects/YesButton", "wait 2");

		Assert.Equal("PatientFailed", ResultSprite(run.Screen()));
		DataManager saved = Saved(run);
		Assert.False(saved.IsPatientChosen);
		Assert.Equal(1, saved.PatientKills);
	}
}
