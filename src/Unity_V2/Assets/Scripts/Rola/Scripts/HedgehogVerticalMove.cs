/*
 * Moves the object up and down along y between its starting y and moveToYCoord with eased DOTween
 * moves, mirroring its x scale at each end. Each completion callback starts the next leg, so the
 * loop runs until StopMoving sets isEnd and kills the tweens.
 */
using UnityEngine;
using DG.Tweening;

public class HedgehogVerticalMove : MonoBehaviour
{
    public float moveToYCoord;
    public float moveSpeed = 2f;
    public float flippedXLocalScaleValue = 1f;

    private Transform thisTransform;
    private float yCoordToMoveTo, initialYCoord;
    private bool isEnd = false;

    // Start is called before the first frame update
    void Start()
    {
        thisTransform = transform;
        initialYCoord = thisTransform.position.y;
        yCoordToMoveTo = moveToYCoord;

        MoveVertically();
    }

    private void MoveVertically()
    {
        if (isEnd)
            return;

        thisTransform.DOMoveY(yCoordToMoveTo, moveSpeed).SetEase(Ease.InOutQuad).OnComplete(() =>
        {
            // Toggling the sign mirrors the object on every leg; y and z scale are forced to 1.
            flippedXLocalScaleValue *= -1f;
            thisTransform.localScale = new Vector3(flippedXLocalScaleValue, 1, 1);

            // The target only ever holds one of the two stored values, so exact comparison
            // reliably picks the other end.
            yCoordToMoveTo = yCoordToMoveTo == moveToYCoord ? initialYCoord : moveToYCoord;

            MoveVertically();
        });
    }

    public void StopMoving()
    {
        isEnd = true;
        thisTransform.DOKill();
    }
}
