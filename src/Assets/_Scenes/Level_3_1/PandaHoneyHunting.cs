/*
 * Runs a round-based listening game. The player hears one voice clip per beehive and must click
 * the hive whose clip is the "good" one. Start loads the clips into the sound manager, sets the
 * layer volumes from saved settings, hooks the mouse handlers and records where each hive starts.
 * It then calls putQ, and each round follows the same loop: putQ, then MoveBeehivesDown, then
 * BeehiveClicked. A correct click waits for its particle effect, raises the good hive and starts
 * the next round. A wrong click costs a life; the panda runs off screen and putQ is invoked once
 * the hives are back. canClick stays false during every animation, so input is ignored until a
 * round's clips have all played.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

using EduUtils;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Sound;

using EduUtils.Interface;
using EduUtils.Interface.Data;

public class PandaHoneyHunting : MainGameScript
{
    public LifeHUD lifeHUD;

    public AudioClip goodFX;
    public AudioClip badFX;

    /// <summary>
    /// Rows are indexed by the symbol state (0 good, 1 bad) and columns by the sprite index within
    /// that state, so each row's length must match the matching symbolSequences child count.
    /// </summary>
    public MultiDimensionalAudioclipArray[] speechFX;

    public ParticleSystemCleaner goodEffectPrefab;
    public ParticleSystemCleaner badEffectPrefab;

    public GameObject[] relistenButtons;
    public GameObject[] beehives;

    public ObjectSequence[] symbols;
    public MultiDimensionalSpriteArray[] symbolSequences;

    public float beehiveMoveDownTime = 1f;
    public float beehiveMoveDownYPos = 1.38f;
    public float pandaRightOutOfScreenX = 5f;
    public float pandaLeftOutOfScreenX = -5f;
    public float pandaRunTime = 1f;

    public ObjectSequence panda;

    public bool canClick = false;

    public int toAsk = 5;

    /// <summary>
    /// Counts correct answers; it is incremented only in GoodEffectDone.
    /// </summary>
    private int asked = 0;

    /// <summary>
    /// Starting world positions of the hives. Tweening back to these y values raises or resets a
    /// hive after it was lowered to beehiveMoveDownYPos.
    /// </summary>
    private Vector3[] beehiveInitialPositions;

    private Vector3 pandaOriginalPosition;

    /// <summary>
    /// Index into beehives, symbols and symbolSequences of the hive carrying the good symbol this
    /// round, drawn anew by each putQ.
    /// </summary>
    private int goodBeehiveIndex;

    private Randomizer rndBeehive;
    private Randomizer rndGoodSymbol;
    private Randomizer rndBadSymbol;

    private SoundManager sManager;

    private SoundClip goodFXClip;
    private SoundClip badFXClip;

    private SoundClip[][] speechFXClip;

    /// <summary>
    /// Holds the last voice clip played, either by MoveBeehivesDown or by a relisten. It lets a
    /// relisten wait until that clip has finished.
    /// </summary>
    private AudibleSound reListenSound;
    
    /// <summary>
    /// Becomes true only after every hive's clip has played in MoveBeehivesDown, and goes false on
    /// a correct click.
    /// </summary>
    private bool canRelistenSound = false;


    // Start is called before the first frame update
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        // Builds a jagged array that mirrors speechFX, registering every clip on the VOICE layer.
        speechFXClip = new SoundClip[speechFX.Length][];

        for (int i = 0; i < speechFX.Length; i++)
        {
            speechFXClip[i] = new SoundClip[speechFX[i].elements.Length];
            for (int j = 0; j < speechFX[i].elements.Length; j++)
                speechFXClip[i][j] = sManager.addSound(speechFX[i][j], "VOICE");
        }

        sManager.getLayerByName("BACKGROUND").Volume = SaveDataManager.getInstance().backgroundVolume;
        sManager.getLayerByName("SFX").Volume = SaveDataManager.getInstance().sfxVolume;
        sManager.getLayerByName("VOICE").Volume = SaveDataManager.getInstance().voiceVolume;

        foreach(GameObject g in relistenButtons)
            g.GetOrAddComponent<MouseEventSystem>().MouseEvent += new MouseEventSystem.MouseDelegate(RelistenButtonClicked);
        
        beehiveInitialPositions = new Vector3[beehives.Length];

        for (int i = 0; i < beehives.Length; i++)
        {
            beehives[i].GetOrAddComponent<MouseEventSystem>().MouseEvent += new MouseEventSystem.MouseDelegate(BeehiveClicked);
            beehiveInitialPositions[i] = beehives[i].transform.position;
        }

        pandaOriginalPosition = panda.transform.position;

        // Both symbol randomizers draw from the sprite lists of hive 0 only, so every hive's
        // sequences must hold the same number of sprites.
        rndBeehive      = new Randomizer(beehives, true);
        rndGoodSymbol   = new Randomizer(symbolSequences[0][0].children, true);
        rndBadSymbol    = new Randomizer(symbolSequences[0][1].children, true);

        putQ();
    }

    /// <summary>
    /// A relisten button at index n replays the clip of hive n, so relistenButtons must be in the
    /// same order as symbols.
    /// </summary>
    void RelistenButtonClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.UP && this.canClick && this.canRelistenSound)
        {
            int targetIndex = System.Array.IndexOf(relistenButtons, target);

            // This is the 0 or 1 state that putQ set on the symbol, not a hive index. It selects
            // the speechFXClip row.
            int currentBeehiveIndex = symbols[targetIndex].CurrentChildIndex;
            int currentSequenceIndex = symbolSequences[targetIndex][currentBeehiveIndex].CurrentChildIndex;
            
            // A new play starts only when nothing from reListenSound is still playing, which keeps
            // voices from overlapping.
            if(reListenSound != null)
            {
                if  (!reListenSound.isPlaying)
                    reListenSound = sManager.Play(speechFXClip[currentBeehiveIndex][currentSequenceIndex]);
            }
            else
                reListenSound = sManager.Play(speechFXClip[currentBeehiveIndex][currentSequenceIndex]);
        }
    }

    void BeehiveClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.UP && canClick)
        {
            // Cleared at once so a second click during the feedback animation is ignored. The next
            // MoveBeehivesDown sets it again.
            canClick = false;
            int targetIndex = System.Array.IndexOf(beehives, target);

            if(targetIndex == goodBeehiveIndex)
            {
                Debug.Log("GOOD CLICK");
                sManager.Play(goodFXClip);
                
                canRelistenSound = false;

                // Only the wrong hives go back up here. The good one stays lowered until its
                // particle effect ends in GoodEffectDone.
                for (int i = 0; i < beehives.Length; i++)
                {
                    if (i != goodBeehiveIndex)
                        beehives[i].transform.DOMoveY(beehiveInitialPositions[i].y, beehiveMoveDownTime).SetEase(Ease.Linear);
                }


                Instantiate(goodEffectPrefab, target.transform.position, Quaternion.identity).ParticleSystemDone += new ParticleSystemEvent.ParticlySystemDoneDelegate(GoodEffectDone);
            }
            else
            {
                Debug.Log("BAD CLICK");
                sManager.Play(badFXClip);
                // decreaseLifes returns the lives left. At zero the game ends before any effect or
                // panda run is started.
                if (lifeHUD.decreaseLifes() == 0)
                {
                    this.canClick = false;
                    Debug.Log("END GAME BAD");
                    die(0);
                    return;
                }

                Instantiate(badEffectPrefab, target.transform.position, Quaternion.identity);

                panda.setCurrentChildIndex(1);
                // Child 1 is shown for half a second before PandaRun switches to the running
                // sprite.
                StartCoroutine(PandaRun(targetIndex, .5f));
            }
        }
    }

    /// <summary>
    /// Hive 0 always sends the panda right and hive 2 always sends it left. Any other index, such
    /// as 1, picks a direction by a coin flip.
    /// </summary>
    IEnumerator PandaRun(int targetIndex, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        if (targetIndex == 0)
            PandaRunRight();
        else if (targetIndex == 2)
            PandaRunLeft();
        else
        {
            if (Random.value > 0.5f)
                PandaRunRight();
            else
                PandaRunLeft();
        }
    }

    void PandaRunRight()
    {
        panda.setCurrentChildIndex(2);
        panda.transform.DOMoveX(pandaRightOutOfScreenX, pandaRunTime).SetEase(Ease.InQuad).OnComplete(PandaRunEnded);
    }
    
    void PandaRunLeft()
    {
        panda.setCurrentChildIndex(2);
        // The running sprite is mirrored only for the leftward run; PandaRunEnded clears the flip.
        panda.CurrentChild.GetComponent<SpriteRenderer>().flipX = true;
        panda.transform.DOMoveX(pandaLeftOutOfScreenX, pandaRunTime).SetEase(Ease.InQuad).OnComplete(PandaRunEnded);
    }

    void PandaRunEnded()
    {
        // The flip is cleared while child 2 is still current, before switching to child 0.
        // Otherwise the running sprite would stay mirrored for the next run.
        panda.CurrentChild.GetComponent<SpriteRenderer>().flipX = false;
        panda.setCurrentChildIndex(0);
        // The panda is parked 5 units below its original spot. Because its y then differs, the
        // next putQ tweens it back up.
        panda.transform.position = new Vector3(pandaOriginalPosition.x, pandaOriginalPosition.y - 5, 0);
        for (int i = 0; i < beehives.Length; i++)
        {
            beehives[i].transform.DOMoveY(beehiveInitialPositions[i].y, beehiveMoveDownTime).SetEase(Ease.Linear);
        }

        // putQ is delayed by one move time so the hives have finished rising first.
        Invoke("putQ", beehiveMoveDownTime);
    }

    void GoodEffectDone(ParticleSystemEvent target)
    {
        asked++;

        // With toAsk 5, the fifth correct answer makes asked 5 and calls die(1) instead of
        // starting another round.
        if(asked >= toAsk)
        {
            Debug.Log("END GAME GOOD");
            die(1);
            return;
        }
        // The next round starts only when the good hive has returned to its starting height.
        beehives[goodBeehiveIndex].transform.DOMoveY(beehiveInitialPositions[goodBeehiveIndex].y, beehiveMoveDownTime).SetEase(Ease.Linear).OnComplete(putQ);
    }

    void putQ()
    {
        goodBeehiveIndex = rndBeehive.getRandom();
        Debug.Log("good index: " + goodBeehiveIndex);
        symbols[goodBeehiveIndex].setCurrentChildIndex(0);
        // State 0 gets a random good sprite on the chosen hive. Each other hive below gets state 1
        // and a random bad sprite.
        symbolSequences[goodBeehiveIndex][0].setCurrentChildIndex(rndGoodSymbol.getRandom());

        for(int i = 0; i < beehives.Length; i++)
        {
            if (i != goodBeehiveIndex)
            { 
                symbols[i].setCurrentChildIndex(1);
                symbolSequences[i][1].setCurrentChildIndex(rndBadSymbol.getRandom());
            }
        }

        // The panda is moved only after a wrong answer, which left it 5 units below its original
        // y. The tween brings it back up over the hive move time.
        if (panda.transform.position.y != pandaOriginalPosition.y)
            panda.transform.DOMoveY(pandaOriginalPosition.y, beehiveMoveDownTime).SetEase(Ease.OutQuad);

        StartCoroutine(MoveBeehivesDown());
    }

    /// <summary>
    /// Lowers the hives one at a time. After each tween finishes it plays that hive's clip and
    /// waits the clip's length. For example, 3 hives with a 1 s move and 2 s clips take 9 s before
    /// clicks are accepted.
    /// </summary>
    IEnumerator MoveBeehivesDown()
    {
        for (int i = 0; i < beehives.Length; i++)
        {
            beehives[i].transform.DOMoveY(beehiveMoveDownYPos, beehiveMoveDownTime).SetEase(Ease.Linear);
            yield return new WaitForSeconds(beehiveMoveDownTime);

            int _symbolIndex = symbols[i].CurrentChildIndex;
            int _symbolChildIndex = symbolSequences[i][_symbolIndex].CurrentChildIndex;

            reListenSound = sManager.Play(speechFXClip[_symbolIndex][_symbolChildIndex]);
            yield return new WaitForSeconds(reListenSound.Length);
        }

        canRelistenSound = true;
        
        canClick = true;
    }
}
