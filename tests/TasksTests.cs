/*
 * Checks the tasks window, the claim flow, the achievements window and the rating against values
 * saved in PlayerPrefs. Tests write task progress with SaveTask, then Restart so the start screen
 * reads it, open a window with Do, and inspect the printed rows along with Animator and Text
 * components found by object name. OnClick_GetAchiveScore and SaveTask take a zero-based task
 * index, while printed rows and the Pulses and CountColor helpers count from 1. For example, claim
 * 4 belongs to row Task5.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class TasksTests
{
    /// <summary>
    /// Index i holds the key prefix of row Task(i+1); for instance, index 3 is the
    /// seconds-as-character task read back as Task4Count.
    /// </summary>
    private static readonly string[] TaskKeys =
    {
        TaskManager.TaskRunMetersLocationInfoSaveKey, TaskManager.TaskRunMetersCharacterInfoSaveKey,
        TaskManager.TaskRunSecondsLocationInfoSaveKey, TaskManager.TaskRunSecondsCharacterInfoSaveKey,
        TaskManager.TaskRunSecondsCharacterLocationInfoSaveKey, TaskManager.TaskRunMetersCharacterLocationInfoSaveKey,
    };

    /// <summary>
    /// Saved progress of task i (0..5): earned stars, progress count and stars waiting to be claimed.
    /// </summary>
    private static void SaveTask(int i, int stars, int count, int pending)
    {
        PlayerPrefs.SetInt(TaskKeys[i] + TaskManager.StarsCount_SupportSaveKey, stars);
        PlayerPrefs.SetInt(TaskKeys[i] + TaskManager.Count_SupportSaveKey, count);
        // The pending stars are stored under a key built from the task index, not from the task's
        // prefix.
        PlayerPrefs.SetInt(TaskManager.TaskScoreNeedChekedSaveKey + i, pending);
    }

    /// <summary>
    /// Whether the claim button of task row n (1..6) pulses; the tasks window must be open.
    /// </summary>
    private static bool Pulses(int n)
    {
        // Single throws unless exactly one object carries that name, so the tasks window must be
        // open; an enabled Animator means the claim button pulses.
        return Object.FindObjectsOfType<Animator>().Single(a => a.gameObject.name == "Task" + n + "Claim").enabled;
    }

    /// <summary>
    /// Pure green (0, 1, 0, 1) marks a done task's count.
    /// </summary>
    private static Color CountColor(int n)
    {
        return Object.FindObjectsOfType<Text>().Single(t => t.gameObject.name == "Task" + n + "Count").color;
    }

    private static int Total()
    {
        // The sum of claimed points, or 0 before any claim.
        return PlayerPrefs.GetInt(TaskManager.TaskTotalScoreSaveKey, 0);
    }

    [Fact]
    public void TasksWindowShowsEachRowsCurrentTargetProgressAndStars()
    {
        using var play = new Play();
        string fresh = play.Do("OnClick_OpenTasksWindow", "show");
        // A fresh save shows the first target of each row, with no stars and no attention mark.
        Assert.Contains("Task2Count: 0\nTask2Description: Run as character JELLY BEAR 10 m\nTask2Star1 [star_off]", fresh);
        Assert.DoesNotContain("Attention", fresh);

        SaveTask(0, 1, 7, 1);
        SaveTask(4, 2, 12, 0);
        play.Restart();
        string shown = play.Do("OnClick_OpenTasksWindow", "show");

        // Any pending star on a task that is not done shows the attention mark.
        Assert.Contains("Attention [attention]", shown);
        // The description follows the earned stars: with one star, row 1 shows its next target of
        // 30 m in the forest instead of 10 m in the desert.
        Assert.Contains("Task1Count: 7\nTask1Description: Run 30 m location FOREST\n"
            + "Task1Star1 [star_on]\nTask1Star2 [star_off]\nTask1Star3 [star_off]\n", shown);
        Assert.Contains("Task5Count: 12\nTask5Description: Run as character CAVEMAN 90 seconds location ANCIENT CEMETERY\n"
            + "Task5Star1 [star_on]\nTask5Star2 [star_on]\nTask5Star3 [star_off]\n", shown);
        Assert.Contains("Task3Description: Run 10 seconds location DESERT\nTask3Star1 [star_off]", shown);
        Assert.True(Pulses(1));
        // Row 5 has stars but nothing pending, so it does not pulse.
        Assert.False(Pulses(5));
    }

    [Fact]
    public void StarsDoneAndPulseFollowTheSavedStarCountAndDoneFlag()
    {
        using var play = new Play();
        SaveTask(0, 2, 4, 0);
        SaveTask(1, 3, 0, 0);
        SaveTask(2, 4, 0, 0);
        // Points pending on a task flagged done are not offered.
        SaveTask(3, 3, 0, 1);
        PlayerPrefs.SetInt(TaskManager.DoneSaveKey + 3, 1);
        play.Restart();
        string shown = play.Do("OnClick_OpenTasksWindow", "show");

        Assert.Contains("Task1Count: 4\n", shown);
        Assert.Contains("Task1Star2 [star_on]\nTask1Star3 [star_off]\n", shown);
        // Two stars are not done, so the count keeps its normal color.
        Assert.NotEqual(new Color(0, 1, 0, 1), CountColor(1));
        Assert.Contains("Task2Count: Done\nTask2Description: Run as character KNIGHT 90 m\n"
            + "Task2Star1 [star_on]\nTask2Star2 [star_on]\nTask2Star3 [star_on]\n", shown);
        Assert.Equal(new Color(0, 1, 0, 1), CountColor(2));
        // Four saved stars display like three: Done, with all three stars on.
        Assert.Contains("Task3Count: Done\n", shown);
        Assert.Contains("Task3Star3 [star_on]\n", shown);
        Assert.False(Pulses(4));
        // The only pending star belongs to a done task, so no attention mark is shown.
        Assert.DoesNotContain("Attention", shown);
    }

    [Fact]
    public void ClaimShowsAndAddsThePointsThenCloses()
    {
        using var play = new Play();
        SaveTask(0, 1, 0, 1);
        play.Restart();
        string shown = play.Do("OnClick_OpenTasksWindow", "OnClick_GetAchiveScore 0", "show");

        // One pending star of a 10-point task shows +10 and describes the level it was earned for,
        // the first target.
        Assert.Contains("GetScore: +10\nGetScoreDescription: Run 10 m location DESERT\n", shown);
        Assert.Equal(10, Total());
        // The claim clears the pending stars, so the button stops pulsing and the attention mark
        // goes away.
        Assert.False(Pulses(1));
        Assert.DoesNotContain("Attention", shown);
        Assert.DoesNotContain("GetScoreWindow", play.Do("OnClick_CloseGetScoreForAchiveTaskWindow", "show"));
    }

    [Fact]
    public void ClaimPaysEveryPendingStarOnceAndMarksAThreeStarTaskDone()
    {
        using var play = new Play();
        SaveTask(4, 2, 0, 2);
        SaveTask(1, 3, 0, 1);
        SaveTask(3, 3, 0, 1);
        PlayerPrefs.SetInt(TaskManager.DoneSaveKey + 3, 1);
        play.Restart();
        play.Do("OnClick_OpenTasksWindow");

        // Two pending stars of a 20-point task: shown and added twice over; not yet done.
        string first = play.Do("OnClick_GetAchiveScore 4", "show");
        // 2 pending × 20 points = 40, added to a total of 0.
        Assert.Contains("GetScore: +40\n", first);
        Assert.Equal(40, Total());
        // Two stars do not mark the task done.
        Assert.Equal(0, PlayerPrefs.GetInt(TaskManager.DoneSaveKey + 4, 0));
        // Row 2 still has a star pending, so the attention mark stays.
        Assert.Contains("Attention [attention]", first);

        // The third star's claim describes the third level.
        Assert.Contains("GetScore: +10\nGetScoreDescription: Run as character KNIGHT 90 m\n",
            play.Do("OnClick_CloseGetScoreForAchiveTaskWindow", "OnClick_GetAchiveScore 1", "show"));
        // 40 + 10 = 50, and claiming the third star marks task 1 done.
        Assert.Equal(50, Total());
        Assert.Equal(1, PlayerPrefs.GetInt(TaskManager.DoneSaveKey + 1, 0));

        // A second claim, a claim with nothing pending and a claim on a done task do nothing.
        play.Do("OnClick_CloseGetScoreForAchiveTaskWindow");
        // Claims again on task 1, claims on task 2 with nothing pending, and claims on task 3,
        // which is done.
        foreach (var task in new[] { "1", "2", "3" })
        {
            Assert.DoesNotContain("GetScoreWindow", play.Do("OnClick_GetAchiveScore " + task, "show"));
        }
        Assert.Equal(50, Total());
    }

    [Fact]
    public void AchievementsWindowShowsTheSavedCounts()
    {
        using var play = new Play();
        // On a fresh save, one hero is counted as opened and no enemies have been avoided.
        Assert.Contains("HeroesOpened: 1\nDayEnemiesAvoidedLabel: Avoid 200 day enemies\nDayEnemiesAvoided: 0\n",
            play.Do("OnClick_OpenAchivesWindow", "show"));

        PlayerPrefs.SetInt(AchiveManager.OpenAllCharactersCountSaveKey, 3);
        PlayerPrefs.SetInt(AchiveManager.AvoidDayEnemyCountSaveKey, 5);
        PlayerPrefs.SetInt(AchiveManager.AvoidNightEnemyCountSaveKey, 7);
        // The counts are written directly and read back after a restart.
        play.Restart();
        string shown = play.Do("OnClick_OpenAchivesWindow", "show");
        Assert.Contains("HeroesOpened: 3\n", shown);
        Assert.Contains("DayEnemiesAvoided: 5\n", shown);
        Assert.Contains("NightEnemiesAvoided: 7\n", shown);
    }

    [Fact]
    public void RatingRanksThePlayerByRecordPlusClaimedPoints()
    {
        using var play = new Play();
        PlayerPrefs.SetInt(GameController.ScoreRecordSaveKey, 40);
        PlayerPrefs.SetInt(TaskManager.TaskTotalScoreSaveKey, 15);
        SaveTask(0, 1, 0, 1);
        play.Restart();

        // The player's score is record plus claimed total: 40 + 15 = 55, placed between 62 and 46.
        Assert.Contains("Row1: Runner2000: 87\nRow2: Rexxx: 62\nRow3: Player: 55\nRow4: Tom “Tank”: 46\nRow5: JodY: 23\n",
            play.Do("OnClick_OpenRaitingWindow", "show"));
        // Claiming one 10-point star gives 65, which moves the player above 62 to second place.
        Assert.Contains("Row1: Runner2000: 87\nRow2: Player: 65\nRow3: Rexxx: 62\n",
            play.Do("OnClick_GetAchiveScore 0", "show"));
    }

    [Fact]
    public void ARunAsTheTaskHeroAtItsLocationCountsTowardsItsStars()
    {
        using var play = new Play();
        PlayerPrefs.SetInt(GameController.TutorialNotSensorDoneKey, 1);
        // Task 0 stands at 9 with no stars, so one run of at least the missing distance earns its
        // first star.
        SaveTask(0, 0, 9, 0);
        play.Restart();
        // Left alone, the hero is hit, the continue offer runs out and the game is over.
        play.Do("OnClick_Play", "wait 4.5", "wait 30", "OnClick_ToMainMenu", "wait 0.5");
        string shown = play.Do("OnClick_OpenTasksWindow", "show");

        // Either seconds were counted for the hero task, or the run already earned a star that
        // reset its count.
        int seconds = PlayerPrefs.GetInt(TaskKeys[3] + TaskManager.Count_SupportSaveKey, 0);
        Assert.True(seconds > 0 || PlayerPrefs.GetInt(TaskKeys[3] + TaskManager.StarsCount_SupportSaveKey, 0) > 0);
        Assert.Contains("Task4Count: " + seconds + "\n", shown);
        // The run earned task 1's first star: its count restarts at 0, its target moves to the
        // forest, and the star waits to be claimed.
        Assert.Contains("Task1Count: 0\nTask1Description: Run 30 m location FOREST\nTask1Star1 [star_on]\n", shown);
        Assert.Contains("Attention [attention]", shown);
        Assert.True(Pulses(1));

        int record = PlayerPrefs.GetInt(GameController.ScoreRecordSaveKey, 0);
        Assert.True(record > 0);
        // With no points claimed before, one 10-point claim places the player at record + 10.
        Assert.Contains("Player: " + (record + 10) + "\n", play.Do("OnClick_GetAchiveScore 0", "OnClick_OpenRaitingWindow", "show"));
    }
}
