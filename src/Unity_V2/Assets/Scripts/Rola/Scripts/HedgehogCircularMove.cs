/*
 * Sends the object around the points in moveToCoords with linear DOTween moves, starting toward
 * index 1 and wrapping to 0 after the last point, so at least two points are needed. Each leg's
 * completion callback turns the object 90 degrees about z and starts the next leg. StopMoving sets
 * isEnd and kills the tweens, which ends the chain.
 */
using UnityEngine;
using DG.Tweening;

public class HedgehogCircularMove : MonoBehaviour
{
    public Vector3[] moveToCoords;
    public float moveSpeed = 2f;
    public float flippedXLocalScaleValue = 1f;
    public bool rotateRight = true;

    private Transform thisTransform;
    private int coordToMoveToIndex = 1;
    private bool isEnd = false;

    // Start is called before the first frame update
    void Start()
    {
        thisTransform = transform;

        MoveCircularly();
    }

    private void MoveCircularly()
    {
        if (isEnd)
            return;

        // moveSpeed is passed as the tween duration in seconds, so a larger value gives a slower
        // leg.
        thisTransform.DOMove(moveToCoords[coordToMoveToIndex], moveSpeed).SetEase(Ease.Linear).OnComplete(() =>
        {
            coordToMoveToIndex++;
            if (coordToMoveToIndex >= moveToCoords.Length)
            {
                coordToMoveToIndex = 0;
            }

            if (rotateRight)
            {
                thisTransform.Rotate(Vector3.forward, 90);
            }
            else
            {
                thisTransform.Rotate(Vector3.back, 90);
            }

            MoveCircularly();
        });
    }

    public void StopMoving()
    {
        isEnd = true;
        thisTransform.DOKill();
    }
}
