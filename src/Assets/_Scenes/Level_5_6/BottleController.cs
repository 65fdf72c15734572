/*
 * Moves one bottle up or down its lane in a repeating cycle. After a random delay of up to
 * maxWaitTimeUntilMoveStart, StartBottleMove shows a random colour and a syllable supplied by
 * mainScript. It places the bottle at one end of its lane and tweens it to the other end. On
 * completion, RestartMoving hands the syllable back to mainScript and schedules the next start.
 * Whenever mainScript.canClick is false, the pending start is cancelled and the cycle stops.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;

public class BottleController : MonoBehaviour
{
    public float maxWaitTimeUntilMoveStart = 5f;
    /// <summary>
    /// Used as the tween duration in seconds, so a larger value makes the bottle slower.
    /// </summary>
    public float bottleMoveSpeed = 5f;

    public bool canBeClicked = true;
    public DecolorizeBear mainScript;
    
    public ObjectSequence bottleColor;
    
    public ObjectSequence bottleSyllabe;

    /// <summary>
    /// Selects this bottle's lane in mainScript.upPositions and downPositions.
    /// </summary>
    public int thisIndex;
    public DG.Tweening.Tweener thisTweener;

    private Transform thisTransform;

    // Start is called before the first frame update
    void Start()
    {
        thisTransform = transform;

        Invoke("StartBottleMove", Random.Range(0f, maxWaitTimeUntilMoveStart));
    }

    void StartBottleMove()
    {
        if (!mainScript.canClick)
        {
            CancelInvoke();
            return;
        }

        canBeClicked = true;
        if (!this.gameObject.activeSelf)
            this.gameObject.SetActive(true);

        bottleColor.setCurrentChildIndex(Random.value > .5f ? 0 : 1);

        bottleSyllabe.setCurrentChildIndex(mainScript.GetNewSyllabeIndex());

        // A coin flip sets the direction: start at the up position and fall, or start at the down
        // position and rise.
        if (Random.value > .5f)
        {
            thisTransform.position = mainScript.upPositions[thisIndex].position;
            thisTweener = thisTransform
            .DOMoveY(mainScript.downPositions[thisIndex].position.y, bottleMoveSpeed)
            .SetEase(Ease.Linear)
            .OnComplete(RestartMoving);
        }
        else
        {
            thisTransform.position = mainScript.downPositions[thisIndex].position;
            thisTweener = thisTransform
            .DOMoveY(mainScript.upPositions[thisIndex].position.y, bottleMoveSpeed)
            .SetEase(Ease.Linear)
            .OnComplete(RestartMoving);
        }
    }

    public void RestartMoving()
    {
        // Cleared on completion so thisTweener is non-null only while the bottle is moving.
        this.thisTweener = null;

        if(!mainScript.canClick)
        {
            CancelInvoke();
            return;
        }

        // Releases the syllable before a new one is requested, so other bottles can use it again.
        mainScript.RemoveSyllabeFromUsedList(bottleSyllabe.CurrentChildIndex);

        Invoke("StartBottleMove", Random.Range(0f, maxWaitTimeUntilMoveStart));
    }

    public void StopInvoke()
    {
        CancelInvoke();
    }
}
