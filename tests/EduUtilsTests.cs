/*
 * Unit tests for the shared helpers: Randomizer and its rules, ObjectSequence, LifeHUD and
 * MouseEventSystem. SceneObjectTests resets the engine in its constructor, which xUnit runs before
 * each test, so objects from one test don't reach the next. Objects made in a test are stepped
 * once before they are used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.GameUtil.RandomizerRules;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class RandomizerTests
{
    /// <summary>
    /// Calls getRandom count times and keeps the results in draw order.
    /// </summary>
    static List<int> Draw(Randomizer r, int count) { return Enumerable.Range(0, count).Select(i => r.getRandom()).ToList(); }

    [Fact]
    public void TheDefaultRuleGivesEachNumberOfTheInclusiveRangeOnceThenStartsOverOrRunsOut()
    {
        // Both ends of 0..3 are in range, so four draws give the four numbers once each; with
        // true, the next four draws start over.
        var again = new Randomizer(0, 3, true);
        Assert.Equal(new[] { 0, 1, 2, 3 }, Draw(again, 4).OrderBy(n => n));
        Assert.False(again.randomRule.hasNumbersLeft());
        Assert.Equal(new[] { 0, 1, 2, 3 }, Draw(again, 4).OrderBy(n => n));

        // The int[3] form draws the array's indexes 0..2; with false, a fourth draw throws until
        // Reset.
        var once = new Randomizer(new int[3], false);
        Assert.Equal(new[] { 0, 1, 2 }, Draw(once, 3).OrderBy(n => n));
        Assert.False(once.randomRule.hasNumbersLeft());
        Assert.Throws<InvalidOperationException>(() => once.getRandom());
        once.randomRule.Reset();
        Assert.True(once.randomRule.hasNumbersLeft());
    }

    [Fact]
    public void SemiRandomNeverRunsOutNorRepeatsThePreviousNumber()
    {
        var r = Randomizer.CreateRandomizer<SemiRandom>(new int[3], false);
        List<int> drawn = Draw(r, 300);
        // Pairs each draw with the next: with three numbers, 300 draws must have no two equal in a
        // row and still hit all three.
        Assert.All(drawn.Zip(drawn.Skip(1), (a, b) => a != b), Assert.True);
        Assert.Equal(new[] { 0, 1, 2 }, drawn.Distinct().OrderBy(n => n));
        Assert.True(r.randomRule.hasNumbersLeft());
    }
}

public class SceneObjectTests
{
    public SceneObjectTests() { Engine.Reset(); }

    static GameObject Child(Transform parent, string name)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        return go;
    }

    [Fact]
    public void AnObjectSequenceShowsExactlyOneChild()
    {
        var sequence = new GameObject("sequence").AddComponent<ObjectSequence>();
        foreach (string name in new[] { "a", "b", "c" }) Child(sequence.transform, name);
        // Step runs before an index is set, after the three children are added.
        Engine.Step();
        sequence.setCurrentChildIndex(2);
        Assert.Equal(new[] { "c" }, sequence.children.Where(c => c.activeSelf).Select(c => c.name));
        Assert.Equal("c", sequence.CurrentChild.name);
    }

    [Fact]
    public void LifeHUDHidesOneIconALifeDownToZero()
    {
        var hud = new GameObject("lives").AddComponent<LifeHUD>();
        hud.icons = new[] { Child(hud.transform, "1"), Child(hud.transform, "2") };
        // With two icons each call hides the last shown icon and returns what is left; at zero it
        // stays zero.
        Assert.Equal(1, hud.decreaseLifes());
        Assert.False(hud.icons[1].activeSelf);
        Assert.Equal(0, hud.decreaseLifes());
        Assert.Equal(0, hud.decreaseLifes());
    }

    [Fact]
    public void AClickRaisesDownUpAndLeftClickOnlyOnAnEnabledCollider()
    {
        var button = new GameObject("button");
        var collider = button.AddComponent<BoxCollider2D>();
        var raised = new List<MouseEventType>();
        button.AddComponent<MouseEventSystem>().MouseEvent += (target, type) => { Assert.Same(button, target); raised.Add(type); };
        Engine.Step();
        Engine.Click(button);
        Engine.Step();
        // One click raises these three events in this order, each with the button as target.
        Assert.Equal(new[] { MouseEventType.MouseDown, MouseEventType.UP, MouseEventType.LeftClick }, raised);
        collider.enabled = false;
        Engine.Click(button);
        Engine.Step();
        // With the collider off, a click raises no new event.
        Assert.Equal(3, raised.Count);
    }
}
