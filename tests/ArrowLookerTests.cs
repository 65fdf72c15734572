/*
 * Clicks three places in turn and checks the arrow's z angle after each, starting at zero, to one
 * decimal place.
 */
using UnityEngine;
using Xunit;

public class ArrowLookerTests
{
    [Fact]
    public void TheArrowTurnsToPointAtEachClickedPlace()
    {
        var play = new Play("ArrowLooker");
        Transform arrow = Engine.Find("arrow").transform;
        Assert.Equal(0, arrow.rotation.eulerAngles.z, 1);
        play.Click("park");
        Assert.Equal(270, arrow.rotation.eulerAngles.z, 1);
        play.Click("agac");
        Assert.Equal(315, arrow.rotation.eulerAngles.z, 1);
        play.Click("market");
        Assert.Equal(90, arrow.rotation.eulerAngles.z, 1);
    }
}
