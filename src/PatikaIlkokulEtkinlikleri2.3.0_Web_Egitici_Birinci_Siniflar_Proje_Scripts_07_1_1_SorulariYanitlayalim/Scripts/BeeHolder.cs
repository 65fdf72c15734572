/*
 * On start, slides the holder straight down at a constant rate until its highest child (by local
 * y, but never below -1) ends one unit below BOTTOM_OF_SCREEN. Example: with a top child at local
 * y 2, the target is -5.45 - 3 = -8.45.
 */
using DG.Tweening;
using EduUtils.Visual;
using UnityEngine;

public class BeeHolder : MonoBehaviour
{
    public float referenceSpeed = 7;

    private const float BOTTOM_OF_SCREEN = -5.45f;

    private void Start()
    {
        TimeCalculator tc = new TimeCalculator(1, referenceSpeed);

        float minValue = -1;
        foreach (Transform child in this.transform)
        {
            if (child.localPosition.y > minValue)
            {
                minValue = child.localPosition.y;
            }
        }
        minValue++;
        minValue *= -1;

        float targetY = BOTTOM_OF_SCREEN + minValue;
        float distance = Mathf.Abs(this.transform.position.y - targetY);
        transform.DOMoveY(targetY, tc.calcTime(distance)).SetEase(Ease.Linear);
    }

    /// <summary>
    /// Returns the lowest child's world y, or float.MaxValue when there are no children.
    /// </summary>
    public float getMinY()
    {
        float minValue = float.MaxValue;
        foreach (Transform child in this.transform)
        {
            if (child.position.y < minValue)
            {
                minValue = child.position.y;
            }
        }
        return minValue;
    }
}
