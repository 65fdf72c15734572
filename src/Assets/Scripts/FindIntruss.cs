/*
 * Runs rounds of an odd-one-out game over word slots. One slot, the intruder, shows a different
 * first-level child from all the others, and the signs slide in one by one while each word is
 * voiced before presses are accepted. Pressing the intruder's sign reveals the next sentence word
 * and schedules DoStart three seconds later; once every sentence word is shown, DoFinish ends with
 * die(1). A wrong press shrinks that sign and costs a life, with die(0) when the lives run out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Visual;
using EduUtils.GameUtil;
using EduUtils.Events;
using DG.Tweening;
using EduUtils.Sound;

public class FindIntruss : EduUtils.Interface.MainGameScript
{
    public LifeHUD lifeHUD;

    /// <summary>
    /// Picks which slot holds the intruder each round.
    /// </summary>
    private Randomizer IntrusRnd = new Randomizer(0, 3, true);
    public AudioClip goodFXsound;
    public AudioClip badFXsound;
    public MultiDimensionalAudioclipArray[] speechFX;
    public Transform[] signsSequence;
    /// <summary>
    /// Captured in Start before any movement; DoPosition returns the signs here.
    /// </summary>
    private Vector3[] signsInitialPosition;

    public ParticleSystemCleaner goodFX;
    public ParticleSystemCleaner badFX;

    public GameObject[] relistenButtons;
    public ObjectSequence[] Words;
    public GameObject[] Signs;
    public GameObject[] PositionGO;
    public GameObject[] SentenceWords;
    public AudioClip sentenceFx;

    private int IntrusIndex;
    private int sentenceIndex;
    private bool canInvoke = true;
    private bool canClick = true;
    private int IntrusChildIndex;
    /// <summary>
    /// Six units below the start positions. The two-argument Vector3 sets z to 0, so (2, 5, 1)
    /// becomes (2, -1, 0).
    /// </summary>
    private Vector3[] signsScenePosition;
    /// <summary>
    /// Second-level indexes already given to non-intruder slots this round, so those slots never
    /// repeat a word; cleared on a correct press.
    /// </summary>
    private List<int> existingItems = new List<int>();

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip[][] speechFXClip;
    private SoundClip sentenceFxClip;

    private AudibleSound reListenSound;
    private bool canRelistenSound;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        goodFXClip = sManager.addSound(goodFXsound, "SFX");
        badFXClip = sManager.addSound(badFXsound, "SFX");
        sentenceFxClip = sManager.addSound(sentenceFx, "SFX");

        speechFXClip = new SoundClip[speechFX.Length][];
        for (int i = 0; i < speechFX.Length; i++)
        {
            speechFXClip[i] = new SoundClip[speechFX[i].elements.Length];
            for (int j = 0; j < speechFX[i].elements.Length; j++)
            {
                // Indexed as [first-level][second-level], matching the child indexes set on Words,
                // which is how a slot finds its voice clip.
                speechFXClip[i][j] = sManager.addSound(speechFX[i][j], "VOICE");
            }
        }

        sManager.getLayerByName("BACKGROUND").Volume = (EduUtils.Interface.Data.SaveDataManager.getInstance().backgroundVolume);
        sManager.getLayerByName("SFX").Volume = (EduUtils.Interface.Data.SaveDataManager.getInstance().sfxVolume);
        sManager.getLayerByName("VOICE").Volume = (EduUtils.Interface.Data.SaveDataManager.getInstance().voiceVolume);

       foreach (var item in relistenButtons)
        {
            item.GetOrAddComponent<MouseEventSystem>().MouseEvent += RelistenButtonClicked;
        }
        foreach (var item in Signs)
        {
            item.GetOrAddComponent<MouseEventSystem>().MouseEvent += ValidateSequence;
        }
        signsInitialPosition = new Vector3[signsSequence.Length];
        for (int i = 0; i < signsSequence.Length; i++)
        {
           signsInitialPosition[i]=signsSequence[i].transform.position;
        }
        signsScenePosition = new Vector3[signsSequence.Length];
        for (int i = 0; i < signsSequence.Length; i++)
        {
            signsScenePosition[i] = new Vector3(signsSequence[i].transform.position.x, (signsSequence[i].transform.position.y - 6));
        }
        // Presses stay off until StartInvokeSigns has voiced every slot.
        canClick = false;
        DoStart();
    }
    void RelistenButtonClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown && canClick && canRelistenSound)
        {
            int targetIndex = System.Array.IndexOf(relistenButtons, target);
            int wordIndex = Words[targetIndex].CurrentChildIndex;
            int signIndex = (Words[targetIndex].CurrentChild.GetComponent<ObjectSequence>()).CurrentChildIndex;
            // A press while the clip is still playing is ignored; otherwise this slot's word plays
            // and becomes the clip checked next time.
            if (reListenSound != null)
            {
                if (!reListenSound.isPlaying)
                {
                    reListenSound = sManager.Play(speechFXClip[wordIndex][signIndex]);
                }
            }
            else
            {
                reListenSound = sManager.Play(speechFXClip[wordIndex][signIndex]);
            }
        }
    }
    void ValidateSequence(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown && canClick)
        {
            int targetIndex = System.Array.IndexOf(Signs, target);

            // Wrong signs shrink to 0.8 after one second. Every pressed sign then loses its
            // collider until DoStart re-enables it, so each sign counts once per round.
            if (targetIndex != IntrusIndex)
            {
                Signs[targetIndex].transform.DOScale(0.8f, 1f).SetEase(Ease.OutElastic).SetDelay(1f);
            }
            //Dezactivam blokajele aferente pozitiilor deja validate
            Signs[targetIndex].GetComponent<BoxCollider2D>().enabled = false;

            if (targetIndex == IntrusIndex)
            {
                Debug.Log("Good Click");
                sManager.Play(goodFXClip);
                canRelistenSound = false;
                canClick = false;
                Signs[targetIndex].transform.DOScale(1.2f, 1f).SetEase(Ease.OutElastic);
                Instantiate(goodFX, Words[targetIndex].transform.position, Quaternion.identity);
                StartCoroutine(DoPosition());

                SentenceWords[sentenceIndex].transform.DOScale(1f, 1f).SetEase(Ease.OutElastic).SetDelay(1f);
                sentenceIndex++;
                // Scheduled even on the last round. canInvoke is cleared just below, so that call
                // only resets sign scale and colliders while canClick stays false.
                Invoke("DoStart", 3f);
                existingItems.Clear();
                
                if (sentenceIndex >= SentenceWords.Length)
                {
                    canInvoke = false;
                    canClick = false;
                    sManager.Play(sentenceFxClip);
                    StartCoroutine("DoFinish", 0f);
                }
            }
            else
            {
                Debug.Log("Bad Click");
                sManager.Play(badFXClip);

                // Ends with die(0) when decreaseLifes reports zero; otherwise other signs can
                // still be pressed.
                if (lifeHUD.decreaseLifes() == 0)
                {
                    canClick = false;
                    die(0);
                }

               Instantiate(badFX, Words[targetIndex].transform.position, Quaternion.identity);
            }
        }
    }
    /// <summary>
    /// While canInvoke holds, sets up a round. It picks the intruder slot and its two child levels,
    /// then gives every other slot one shared first-level index, newValue, which is redrawn until
    /// it differs from the intruder's. Second-level indexes are kept distinct through
    /// existingItems.
    /// </summary>
    void DoStart()
    {
        if (canInvoke)
        {
            int newValue = 0;

            IntrusIndex = IntrusRnd.getRandom();
            Randomizer signRnd = new Randomizer(Words[IntrusIndex].children, true);
            IntrusChildIndex = signRnd.getRandom();
            Words[IntrusIndex].setCurrentChildIndex(IntrusChildIndex);
            Debug.Log("Intrus position: " + IntrusIndex.ToString());
            ObjectSequence components = Words[IntrusIndex].CurrentChild.GetComponent<ObjectSequence>();
            Randomizer wordChildRnd = new Randomizer(components.children, true);
            var intrusSecondChildIndex = wordChildRnd.getRandom();
            components.setCurrentChildIndex(intrusSecondChildIndex);

            Randomizer normalRnd = new Randomizer(0, 7, true);
            do
            {
                newValue = normalRnd.getRandom();
            } while (IntrusChildIndex == newValue);

            for (int i = 0; i < Words.Length; i++)
            {
                if (i != IntrusIndex)
                {
                    Words[i].setCurrentChildIndex(newValue);
                    ObjectSequence localComponents = (Words[i].CurrentChild.GetComponent<ObjectSequence>());
                    Randomizer localwordChildRnd = new Randomizer(localComponents.children, true);
                    int newWordChildValue;
                    // Needs enough second-level children for each non-intruder slot to get a
                    // different one, or this loop does not end.
                    do
                    {
                        newWordChildValue = localwordChildRnd.getRandom();
                    } while (existingItems.Contains(newWordChildValue));
                    existingItems.Add(newWordChildValue);
                    localComponents.setCurrentChildIndex(newWordChildValue);
                }
            }
            for (int i = 0; i < Signs.Length; i++)
            {
                Signs[i].transform.DOScale(1f, 0f).SetEase(Ease.Linear);
            }
            StartCoroutine(StartInvokeSigns());
        }

        // Runs even when no round was set up, so after the last round the signs still return to
        // full size with their colliders on.
        for (int i = 0; i < Signs.Length; i++)
        {
            Signs[i].transform.DOScale(1f, 0f).SetEase(Ease.Linear);
            Signs[i].GetComponent<BoxCollider2D>().enabled = true;
        }
    }
    /// <summary>
    /// Slides signs in one at a time. Each move starts, the word is voiced half a second later, and
    /// the next sign waits for that clip's length, so presses open only after the last word. Index
    /// i is used for both signsSequence and Words, so the two arrays must line up.
    /// </summary>
    IEnumerator StartInvokeSigns()
    {
        for (int i = 0; i < signsSequence.Length; i++)
        {
            signsSequence[i].DOMove(signsScenePosition[i], 1f).SetEase(Ease.InOutCubic);
            yield return new WaitForSeconds(0.5f);
       
            var wordIndex = Words[i].CurrentChildIndex;
            var signIndex = (Words[i].CurrentChild.GetComponent<ObjectSequence>()).CurrentChildIndex;
            reListenSound = sManager.Play(speechFXClip[wordIndex][signIndex]);
            yield return new WaitForSeconds(reListenSound.Length);
        }
        canRelistenSound = true;
        canClick = true;
    }
    /// <summary>
    /// After one second, returns the signs from index 3 down to 0, half a second apart; the fixed
    /// indexes assume four signs.
    /// </summary>
    IEnumerator DoPosition()
    {
        yield return new WaitForSeconds(1f);
        for (int i = 3; i >= 0; i--)
        {
            signsSequence[i].DOMove(signsInitialPosition[i], 0.5f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(0.5f);
        }
    }
    /// <summary>
    /// Waits four seconds after the last correct press, then calls die(1).
    /// </summary>
    IEnumerator DoFinish()
    {      
        yield return new WaitForSeconds(4);
        Debug.Log("END GAME GOOD");
        canInvoke = false;
        die(1);
    }
}
