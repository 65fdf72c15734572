/*
 * Runs sentence-building rounds. Each round slides the paper into view, gives three distinct word
 * slots the same first-level child and different second-level children, and expects presses on
 * exactly those three signs. Three correct presses reveal the next sentence sprite and start a new
 * round after three seconds; one wrong press ends the round without a reveal and starts a fresh
 * one the same way. After the sixth reveal, DoFinish clears canInvoke so later DoStart calls set
 * up nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.GameUtil;
using DG.Tweening;

public class PaperRecognition : MonoBehaviour
{
    public GameObject[] paperPosition;
    public GameObject[] blokSigns;
    public ObjectSequence[] Words;

    public ParticleSystemCleaner corectAnswerFX;
    public ParticleSystemCleaner wrongAnswerFX;

    /// <summary>
    /// Picks the first-level child that the round's three slots share.
    /// </summary>
    private Randomizer blokRnd = new Randomizer(0, 7, true);
    private Randomizer childIndexRnd;
    private Vector3 initialPosition;
    private bool canClick = true;
    private bool canInvoke = true;
    private int goodCheckIndex;
    /// <summary>
    /// Slots holding the round's answer; a press is correct when its sign index is in this list.
    /// </summary>
    private List<int> usedPosition = new List<int>();
    private List<int> usedChildIndex = new List<int>();
    public GameObject[] sentence;
    private int sentenceIndex;
    private float delay = 2f;
    // Start is called before the first frame update
    void Start()
    {
        initialPosition = paperPosition[0].transform.position;
        foreach (var item in blokSigns)
        {
            item.GetOrAddComponent<MouseEventSystem>().MouseEvent += checkEquality;
        }
        DoStart();
    }

    /// <summary>
    /// Each correct sign loses its collider, so it counts only once. For example, presses on slots
    /// 2, 0 and 3 of the answer {0, 2, 3} bring goodCheckIndex to 3 and close the round.
    /// </summary>
    void checkEquality(GameObject target,MouseEventType type)
    {
        if (type==MouseEventType.MouseDown && canClick)
        {
            int targetIndex = System.Array.IndexOf(blokSigns, target);
            if (usedPosition.Contains(targetIndex))
            {
                goodCheckIndex++;
                Instantiate(corectAnswerFX,Words[targetIndex].transform.position,Quaternion.identity);
                blokSigns[targetIndex].GetComponent<BoxCollider2D>().enabled = false;
                if (goodCheckIndex == 3 && canClick)
                {
                    Debug.Log("GOOD SELECTION");
                    canClick = false;
                    paperPosition[0].transform.DOMove(initialPosition, 1f).SetEase(Ease.Linear).SetDelay(1f);
                   sentence[sentenceIndex].GetComponent<SpriteRenderer>().DOFade(1f, 2f).SetEase(Ease.Linear);
                   sentenceIndex++;
                   Invoke("DoStart", 3f);
                   goodCheckIndex = 0;
                   usedPosition.Clear();
                    if (sentenceIndex>=6)
                    {
                        StartCoroutine("DoFinish", 0f);
                    }
                }
            }
            else
            {
                Debug.Log("BAD SELECTION");
                // There are no lives here: a wrong press clears the answer and a new round starts
                // after three seconds.
                canClick = false;
                paperPosition[0].transform.DOMove(initialPosition, 1f).SetEase(Ease.Linear).SetDelay(1f);
                 Invoke("DoStart", 3f);
                usedPosition.Clear();
                goodCheckIndex = 0;
                Instantiate(wrongAnswerFX, Words[targetIndex].transform.position, Quaternion.identity);
            }
        }
    }
    /// <summary>
    /// With delay at 2, this clears canInvoke before the DoStart call invoked three seconds after
    /// the last reveal runs, so that call sets up no round.
    /// </summary>
    IEnumerator DoFinish()
    {
        yield return new WaitForSeconds(delay);
        Debug.Log("END GAME GOOD");
        canInvoke = false;
        yield break;
    }
    void DoStart()
    {
        if (canInvoke)
        {
            canClick = true;
            int posIndex1;
            int posIndex2;

            foreach (var item in blokSigns)
            {
                item.GetComponent<BoxCollider2D>().enabled = true;
            }
            paperPosition[0].transform.DOMove(paperPosition[1].transform.position, 1f).SetEase(Ease.Linear);

            var childIndex = blokRnd.getRandom();
            
            // Range(0, 4) excludes 4, so slots 0 to 3 are drawn until three distinct ones are
            // found. usedPosition must be empty on entry, and checkEquality clears it before each
            // invoke.
            for (int i = 0; i < 3; i++)
            {
                do
                {
                    posIndex1 = UnityEngine.Random.Range(0, 4);
                } while (usedPosition.Contains(posIndex1));
                usedPosition.Add(posIndex1);
                Words[posIndex1].setCurrentChildIndex(childIndex);
                ObjectSequence childWordSequence = Words[posIndex1].CurrentChild.GetComponent<ObjectSequence>();
                Randomizer blockRnd = new Randomizer(childWordSequence.children, true);
                
                do
                {
                    posIndex2 = blockRnd.getRandom();
                } while (usedChildIndex.Contains(posIndex2));
                usedChildIndex.Add(posIndex2);

                childWordSequence.setCurrentChildIndex(posIndex2);
            }
            // Second-level indexes are kept distinct only within one round.
            usedChildIndex.Clear();
            foreach (var item in usedPosition)
            {
                Debug.Log("Good indexes :" + item);
            }
        }
    }
}
