/*
 * Builds a temporary project with one prefab whose AnimationPlayer plays its clip ping-pong and
 * raises a finish event, instantiates it, and counts that event over two twenty-frame runs,
 * checking zero, then one, then no engine exceptions.
 */
using UnityEngine;
using Xunit;

public class AnimationPlayerTests
{
    // A ping-pong player reports its finish once, after the return leg, not after the way out.
    [Fact]
    public void PingPongFinishesAfterTheReturnLeg()
    {
        GameDriver.Start(GameDriver.TempProject(("Assets/Resources/door.prefab",
            "AnimationPlayer\nAnimationPlayer.clipName = open\nAnimationPlayer.playDir = PingPong\nAnimationPlayer.eventType = Finish\n")));
        GameObject door = (GameObject)Object.Instantiate(Resources.Load("door"));
        AnimationPlayer player = door.GetComponent<AnimationPlayer>();
        int finished = 0;
        // The lambda adds to a local counter, so a second raise of the event would show as 2.
        player.eventAnimationFinished += () => finished++;

        player.Play();
        EngineHost.Frames(20);
        Assert.Equal(0, finished);
        EngineHost.Frames(20);
        Assert.Equal(1, finished);
        Assert.Empty(EngineHost.Exceptions);
    }
}
