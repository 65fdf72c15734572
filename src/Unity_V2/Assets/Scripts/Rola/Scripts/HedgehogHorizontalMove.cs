/*
 * Moves the object back and forth along x between its starting x and moveToXCoord with eased
 * DOTween moves, mirroring it at each end. Each completion callback starts the next leg, so the
 * loop runs until StopMoving sets isEnd and kills the tweens.
 */
using UnityEngine;
using DG.Tweening;

public class HedgehogHorizontalMove : MonoBehaviour
{
    public float moveToXCoord;
    public float moveSpeed = 2f;
    public float flippedXLocalScaleValue = 1f;

    private Transform thisTransform;
    private float xCoordToMoveTo, initialXCoord;
    private bool isEnd = false;

    // Start is called before the first frame update
    void Start()
    {
        thisTransform = transform;
        initialXCoord = thisTransform.position.x;
        xCoordToMoveTo = moveToXCoord;

        MoveHorizontally();
    }

    private void MoveHorizontally()
    {
        if (isEnd)
            return;

        thisTransform.DOMoveX(xCoordToMoveTo, moveSpeed).SetEase(Ease.InOutQuad).OnComplete(() =>
        {
            // Toggling the sign mirrors the object on every leg; y and z scale are forced to 1.
            flippedXLocalScaleValue *= -1f;
            thisTransform.localScale = new Vector3(flippedXLocalScaleValue, 1, 1);

            // The target only ever holds one of the two stored values, so exact comparison
            // reliably picks the other end.
            xCoordToMoveTo = xCoordToMoveTo == moveToXCoord ? initialXCoord : moveToXCoord;

            MoveHorizontally();
        });
    }

    public void StopMoving()
    {
        isEnd = true;
        thisTransform.DOKill();
    }
}
