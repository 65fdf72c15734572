/*
 * Flies the DroneMovement scene with held keys and fixed waits, then checks the log, the drone's
 * x, the lives and the outcome. Hold presses a key for a span of game time and releases it, and
 * DroneX reads the drone's position. Engine.Find returning null is read as the drone being gone
 * after a crash.
 */
using EduUtils.Interface;
using UnityEngine;
using Xunit;

public class DroneMovementTests
{
    static void Hold(Play play, KeyCode key, float seconds)
    {
        Engine.Hold(key, true);
        play.Wait(seconds);
        Engine.Hold(key, false);
    }

    static float DroneX() { return Engine.Find("DRONE").transform.position.x; }

    [Fact]
    public void OverTheHillUnderTheRockAndFasterWithDToTheFinishWins()
    {
        var play = new Play("DroneMovement");
        play.Wait(1);
        Hold(play, KeyCode.W, 1);
        play.Wait(4.5f);
        Hold(play, KeyCode.S, 1.5f);
        play.Wait(4);
        Assert.Contains("Enter in checkpoint", play.Log);
        float x = DroneX();
        Hold(play, KeyCode.D, 1);
        // Holding D for one second must move the drone 5 further in x, within 0.1.
        Assert.Equal(5, DroneX() - x, 0.1);
        play.Wait(2);
        Assert.Equal(GameEndType.Positive, play.Outcome);
        Assert.Equal(3, play.Lives);
    }

    [Fact]
    public void ACrashCostsALifeAndTheDroneComesBackAtTheLastCheckpointTillNoLivesAreLeft()
    {
        var play = new Play("DroneMovement");
        play.Wait(1);
        Hold(play, KeyCode.W, 1);
        // With a climb and no dive, the drone is gone 8.3 s later and one life is lost.
        play.Wait(8.3f);
        Assert.Null(Engine.Find("DRONE"));
        Assert.Equal(2, play.Lives);
        play.Wait(1.8f);
        // Still gone 1.8 s on; 0.2 s after that it must be back.
        Assert.Null(Engine.Find("DRONE"));
        play.Wait(0.2f);
        // back 2 s after the crash: the camera at the checkpoint (x 20), the drone 6 behind it at its first height
        Assert.InRange(DroneX(), 14, 14.6);
        Assert.Equal(0, Engine.Find("DRONE").transform.position.y, 0.01);
        play.Wait(5.5f);
        Assert.Equal(1, play.Lives);
        Assert.Null(play.Outcome);
        play.Wait(5.5f);
        Assert.Equal(GameEndType.Negative, play.Outcome);
        // it stays lost: the drone and the camera stop
        play.Wait(12);
        Assert.Equal(GameEndType.Negative, play.Outcome);
        // Only one die line is logged, even after twelve more seconds.
        Assert.Single(play.Log, l => l.StartsWith("die: "));
    }
}
