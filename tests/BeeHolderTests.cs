using Xunit;

/// <summary>
/// Lets the holder sink, then checks where it stopped and that getMinY lies one unit below it.
/// </summary>
public class BeeHolderTests
{
    [Fact]
    public void TheHolderSinksAtTheReferenceSpeedTillItsTopBeeIsOneBelowTheScreensBottom()
    {
        var play = new Play("BeeHolder");
        var holder = (BeeHolder)play.Game;
        play.Wait(1);
        // 7 units a second from y 4
        Assert.Equal(4 - 7 * (1 + 1 / 60.0), holder.transform.position.y, 0.01);
        play.Wait(0.5f);
        // At 7 units a second it would be near -6.62 by now, so -6.45 shows it stopped there.
        Assert.Equal(-6.45, holder.transform.position.y, 0.01);
        Assert.Equal(-7.45, holder.getMinY(), 0.01);
    }
}
