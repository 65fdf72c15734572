// EduUtils: the rules the games draw numbers by, lives, progress bars and the arrays set in the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EduUtils.GameUtil
{
    // draws whole numbers from min to max (both included) by a rule
    public class Randomizer
    {
        public RandomizerRule randomRule;

        public Randomizer(int min, int max, bool startOver) : this(new RandomizerRules.EachOnce(), min, max, startOver) { }

        // the indices of the collection
        public Randomizer(IList collection, bool startOver = true) : this(0, collection.Count - 1, startOver) { }

        private Randomizer(RandomizerRule rule, int min, int max, bool startOver)
        {
            randomRule = rule;
            rule.setRange(min, max, startOver);
        }

        public static Randomizer CreateRandomizer<T>(IList collection, bool startOver) where T : RandomizerRule, new()
        {
            return new Randomizer(new T(), 0, collection.Count - 1, startOver);
        }

        // the rule's next number (callers pass false or nothing: the same draw)
        public int getRandom(bool unused = false)
        {
            return randomRule.next();
        }
    }

    public abstract class RandomizerRule
    {
        protected int min, max;
        // when every number has been drawn, start over instead of running out
        protected bool startOver;

        internal void setRange(int min, int max, bool startOver)
        {
            this.min = min;
            this.max = max;
            this.startOver = startOver;
            Reset();
        }

        public abstract bool hasNumbersLeft();
        public abstract void Reset();
        public abstract int next();
    }

    public class LifeHUD : MonoBehaviour
    {
        // one icon a life
        public GameObject[] icons;

        // takes one life, hides its icon and gives the lives left
        public int decreaseLifes()
        {
            GameObject icon = icons.LastOrDefault(i => i.activeSelf);
            if (icon != null)
                icon.SetActive(false);
            return icons.Count(i => i.activeSelf);
        }
    }

    // a bar that shows a percentage by its width
    public class ScalingBar : MonoBehaviour
    {
        private float shown;

        public float precentage
        {
            get { return shown; }
            set
            {
                shown = value;
                transform.localScale = new Vector3(value / 100, transform.localScale.y, transform.localScale.z);
            }
        }

        public static float calculatePrecentage(int current, int total)
        {
            return total == 0 ? 0 : 100f * current / total;
        }
    }

    [Serializable]
    public class MultiDimensionalAudioclipArray
    {
        public AudioClip[] elements;
        public AudioClip this[int index] { get { return elements[index]; } }
    }

    [Serializable]
    public class MultiDimensionalSpriteArray
    {
        public EduUtils.Visual.ObjectSequence[] elements;
        public EduUtils.Visual.ObjectSequence this[int index] { get { return elements[index]; } }
        public int Length { get { return elements.Length; } }
    }

    // a cell of a grid: x the row, y the column
    public struct GridPoint
    {
        public int x, y;

        public GridPoint(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public static class TransformExtensions
    {
        // the z angle, in degrees
        public static float get2DRotation(this Transform transform)
        {
            return transform.localEulerAngles.z;
        }

        public static void set2DRotation(this Transform transform, float angle)
        {
            Vector3 angles = transform.localEulerAngles;
            transform.localEulerAngles = new Vector3(angles.x, angles.y, angle);
        }
    }
}

namespace EduUtils.GameUtil.RandomizerRules
{
    // each number once, in random order
    public class EachOnce : RandomizerRule
    {
        private readonly List<int> left = new List<int>();

        public override bool hasNumbersLeft() { return left.Count > 0; }

        public override void Reset()
        {
            left.Clear();
            for (int i = min; i <= max; i++)
                left.Add(i);
        }

        public override int next()
        {
            if (!hasNumbersLeft())
            {
                if (!startOver)
                    throw new InvalidOperationException("every number from " + min + " to " + max + " has been drawn");
                Reset();
            }
            int index = UnityEngine.Random.Range(0, left.Count);
            int number = left[index];
            left.RemoveAt(index);
            return number;
        }
    }

    // never runs out, and never gives the same number twice in a row
    public class SemiRandom : RandomizerRule
    {
        private int? last;

        public override bool hasNumbersLeft() { return true; }

        public override void Reset() { last = null; }

        public override int next()
        {
            int number;
            do
                number = UnityEngine.Random.Range(min, max + 1);
            while (number == last && max > min);
            last = number;
            return number;
        }
    }
}

namespace EduUtils.Data
{
    [Serializable]
    public class MultiDimensionalGameObjectArray
    {
        public GameObject[] elements;
        public GameObject this[int index] { get { return elements[index]; } }
    }
}

namespace EduUtils.Common
{
    public static class ArrayUtils
    {
        // shuffles in place
        public static void randomize<T>(ref T[] array)
        {
            for (int i = array.Length - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                T swap = array[i];
                array[i] = array[j];
                array[j] = swap;
            }
        }

        public static string ArrayToString<T>(this T[] array)
        {
            return "[" + string.Join(", ", array) + "]";
        }
    }
}

// shown but not editable in the inspector
public class ReadOnlyAttribute : Attribute { }

public static class GameObjectExtensions
{
    public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component, new()
    {
        T component = gameObject.GetComponent<T>();
        return component != null ? component : gameObject.AddComponent<T>();
    }
}
