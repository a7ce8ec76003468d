/*
 * Plays a fresh save through the opening story, clicking UIStory to advance each line, and checks
 * that play stays paused until the story ends and then resumes at task 1.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The opening story of a new game, with task 1's dialogue.</summary>
public class StoryTests
{
    [Fact]
    public void ANewGamePlaysTheStoryOneLinePerClickThenStartsPlay()
    {
        Play.Launch();
        Play.Click("BeginLoadClick");
        PlayStory story = TaskScript.Instance.GetComponent<PlayStory>();
        Assert.True(BattleMap.instance.gameStop);
        // The first line appears after 3 s with the right-hand speaker; a click swaps to the left
        // speaker and hides the right label.
        Play.Wait(3);
        Play.Sees("UIStory/Dialogue: [ffffff]把值钱的东西都交出来！[-]");
        Play.Sees("UIStory/DialogueBgR/LbDialoguR: 恶霸");
        Play.Click("UIStory");
        Play.Sees("UIStory/DialogueBgL/LbDialoguL: 我");
        Play.DoesNotSee("LbDialoguR");
        Play.Click("UIStory");
        Play.Click("UIStory");
        Play.DoesNotSee("UIStory");
        Play.Wait(1);
        // Stage 4 spawns a Lightning child and, 2.5 s later, puts the hero in his Die animation.
        Assert.Equal(4, story.stage);
        Assert.Contains(story.transform.Cast<Transform>(), t => t.name == "Lightning(Clone)");
        Play.Wait(2.5f);
        Assert.Equal("Die", HeroScript.instance.animator.state);
        Play.Wait(5);
        Play.Sees("孩子，你醒了？");
        Play.Click("UIStory");
        Play.Click("UIStory");
        Play.Wait(1);
        // Ending the story saves Story as 1, destroys the PlayStory component, resumes play and
        // shows task 1's goal.
        Assert.Equal(1, GameDataScript.Story);
        Assert.False(story);
        Assert.False(BattleMap.instance.gameStop);
        Play.Sees("UI6/UITask/TaskDec: [ffeb04]去找村长[-]");
        Play.Sees("Village/NPCContainer/cunZhang/Name: [ffeb04]村长[-]");
        Play.NoErrors();
    }
}
