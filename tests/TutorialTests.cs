using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

[Collection("engine")]
public class TutorialTests
{
	const string Hud = "Game Manager/PlayerManager/HUD(Clone)/Root/";
	const string Cell = Hud + "Body/Cells/NEUTRO";

	/// <summary>Checks that the overlay of the step, and only it, is shown, then gives the input.</summary>
	static void Step(GameRun game, int step, params string[] lines)
	{
		string screen = game.Screen();
		Assert.Matches(new Regex(@"^Tutorial" + step + @"\(Clone\) ", RegexOptions.Multiline), screen);
		Assert.Single(Regex.Matches(screen, @"^Tutorial\d+\(Clone\) ", RegexOptions.Multiline));
		Assert.DoesNotContain("no active object", game.Run(lines));
	}

	/// <summary>World position of an object of the `screen` listing, by its name.</summary>
	static (float x, float y) Position(string screen, string name)
	{
		Match match = Regex.Match(screen, @"^\s*" + Regex.Escape(name) + @" \((-?[\d.]+), (-?[\d.]+)\)", RegexOptions.Multiline);
		Assert.True(match.Success, name + " is not on screen");
		return (float.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture),
			float.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture));
	}

	[Fact]
	public void ANewSaveWalksTheTutorialThroughTheFirstRoundAndTheNextStartHasNone()
	{
		GameRun game = new GameRun();
		game.Run("wait 3", "tap Buttons/PlayButton", "wait 3");

		// Level select: a tap dismisses steps 1 to 6 (4 is skipped), a white cell's entry opens its
		// page (7), a swipe comes back (8), a body part (9), Fight (10).
		foreach (int step in new[] { 1, 2, 3, 5, 6 })
			Step(game, step, "tap Tutorial" + step + "(Clone)", "wait 0.2");
		Step(game, 7, "tap LeftPanelHolder/LeftPanel/StatsWindow/WhiteBloodCells/Neutro", "wait 1.5");
		Step(game, 8, "press 900 400", "move 500 400", "release", "wait 1.5");
		Step(game, 9, "tap BodyPanelHolder/BodyPanel/Body/head", "wait 0.5");
		Step(game, 10, "tap RightPanelHolder/RightPanel/FightButton", "wait 3");
		Assert.Contains("Scene: GameScene", game.Screen());

		// The round: explanations move on with a tap; the round cannot be paused.
		foreach (int step in new[] { 11, 12, 13 })
			Step(game, step, "tap Tutorial" + step + "(Clone)", "wait 0.2");
		Step(game, 14, "tap " + Hud + "Buttons/Pause_Button", "wait 0.2",
			"tap " + Hud + "BG Root/BG/WBC_Panels/NonButton/WBC_1", "wait 0.2", "tap " + Hud + "Spawn Points/Spawn1", "wait 1.5");
		Assert.DoesNotContain("PauseScreen(Clone)", game.Screen());
		// The tap on the explanation lands on the new cell, which the camera follows, and lets it go.
		Step(game, 15, "tap Tutorial15(Clone)", "wait 1.5");
		Step(game, 16, "tap " + Cell, "wait 1.5");
		// Zoomed in with input open: the cell is dragged onto the pathogens' loop, then zoomed out.
		Step(game, 17, "press 600 200", "move 400 200", "move 189 200", "release", "wait 0.2");
		string before = game.Screen();
		game.Run("tap " + Cell, "wait 3");

		// Input is closed at 19: the bacterium walks through the cell and neither fights.
		string after = game.Screen();
		(float x, float y) cell = Position(after, "NEUTRO");
		Assert.Equal(cell, Position(before, "NEUTRO"));
		Assert.True(Position(before, "BACTERIA").y < cell.y && Position(after, "BACTERIA").y > cell.y);
		Assert.Equal(cell.x, Position(after, "BACTERIA").x, 0.2f);

		Step(game, 19, "tap " + Cell, "wait 1.5");
		Step(game, 20, "tap Tutorial20(Clone)", "wait 0.5");
		// Input is open at 21: the bacterium comes round again, and the fight wins the round.
		Step(game, 21, "wait 30");
		Assert.DoesNotContain("BACTERIA", game.Screen());
		Step(game, 22, "tap Tutorial22(Clone)", "wait 3");

		string levelSelect = game.Screen();
		Assert.Contains("Scene: LevelSelectScene", levelSelect);
		Assert.DoesNotMatch(new Regex(@"^Tutorial\d+\(Clone\)", RegexOptions.Multiline), levelSelect);
		Assert.False(DataManager.Instance.IsTutorialEnabled);
		game.Shutdown();

		GameRun next = new GameRun(game.DataFolder);
		next.Run("wait 3", "tap Buttons/PlayButton", "wait 3");
		string nextScreen = next.Screen();
		bool tutorialOn = DataManager.Instance.IsTutorialEnabled;
		next.Shutdown();
		Assert.Contains("Scene: LevelSelectScene", nextScreen);
		Assert.DoesNotMatch(new Regex(@"^Tutorial\d+\(Clone\)", RegexOptions.Multiline), nextScreen);
		Assert.False(tutorialOn);
	}
}
