/*
 * Runs a syllable-matching game. A target syllable is voiced; pressing the moving bottle with that
 * syllable sends it to a randomly drawn dirt spot, where it shakes, explodes and hides the spot,
 * while a wrong press spills and costs a life. Start registers sounds and mouse handlers, clamps
 * the spot count and calls putQ to choose the dirty spots. GetNewSyllabeIndex hands out syllables
 * not yet in use and, while no target is open, picks one from newly moving bottles;
 * RemoveSyllabeFromUsedList frees a syllable and reopens target choice when the target is freed.
 * The game ends with die(1) when the spot randomizer runs out, or die(0) when lives reach zero.
 */
using DG.Tweening;
using EduUtils;
using EduUtils.GameUtil;
using EduUtils.GameUtil.RandomizerRules;
using EduUtils.Sound;
using EduUtils.Events;
using EduUtils.Visual;
using System.Collections.Generic;
using UnityEngine;

public class DecolorizeBear : EduUtils.Interface.MainGameScript
{
    public LifeHUD lifeHUD;

    public int numberOfDirtSpots = 7;

    public bool canClick;

    public AudioClip goodFX;//-->bottle explode
    public AudioClip badFX;//-->wrong click FX
    public AudioClip clickFX;//-->bottle touch FX
    public AudioClip[] speechFX; //-->voice FX of the syllables

    public ParticleSystemCleaner goodEffectPrefab;//-->foam effect
    public ParticleSystemCleaner badEffectPrefab;//-->spill on bad click

    public GameObject relistenButton;//-->the play button ,used when you don't remember what to click
    public ObjectSequence bearHead;//-->head sequence; after bearHeadChangeAfterNrSpots spots are erased the next head appears

    [HideInInspector]
    public List<int> usedSyllabeIndexes;

    public GameObject[] bottles;
    public GameObject[] spots;

    public Transform[] upPositions;
    public Transform[] downPositions;

    public float BottleMoveToDirtTime = 1;
    public int bearHeadChangeAfterNrSpots = 3;

    private Randomizer rndSyllabe;
    private Randomizer rndSpot;

    /// <summary>
    /// Gate for SetupGoodSyllabeIndex: true while no target is chosen, cleared once one is picked,
    /// and set again when that syllable is freed.
    /// </summary>
    private bool canSetupGoodSyllabe = true;

    private int goodSyllabeIndex;
    public int bearHeadChangeNr;

    /// <summary>
    /// Spots picked by putQ; rndSpot draws indexes into this list, not into spots.
    /// </summary>
    private  List<GameObject> spotsInUse = new List<GameObject>() ;

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip clickFXClip;
    private SoundClip[] speechFXClip;

    /// <summary>
    /// Last clip played for the target; the relisten button replays it.
    /// </summary>
    private AudibleSound reListenSound;

    /// <summary>
    /// False from a correct press until the next target is chosen, so the old target cannot be
    /// replayed while a bottle flies to its spot.
    /// </summary>
    private bool canListenToSound = true;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        goodFXClip=sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");

        speechFXClip = new SoundClip[speechFX.Length];
        for (int i = 0; i < speechFX.Length; i++)
        {
            speechFXClip[i] = sManager.addSound(speechFX[i], "VOICE");
        }

        sManager.getLayerByName("BACKGROUND").Volume = ( EduUtils.Interface.Data.SaveDataManager.getInstance().backgroundVolume);
        sManager.getLayerByName("SFX").Volume = (EduUtils.Interface.Data.SaveDataManager.getInstance().sfxVolume);
        sManager.getLayerByName("VOICE").Volume = (EduUtils.Interface.Data.SaveDataManager.getInstance().voiceVolume);

        relistenButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += RelistenButtonClicked;

        for (int i = 0; i < bottles.Length; i++) {
            bottles[i].GetOrAddComponent<MouseEventSystem>().MouseEvent += BottleClicked;
        }
        usedSyllabeIndexes = new List<int>();

        rndSyllabe = new Randomizer(spots,true);

        // Clamped before putQ draws this many spots; for example, 7 requested with 5 spots gives 5
        // draws.
        if (numberOfDirtSpots > spots.Length)
        {
            numberOfDirtSpots = spots.Length;
        } 

        putQ();
    }

    void RelistenButtonClicked(GameObject target, MouseEventType type)
    {
        if (!canListenToSound)
        {
            return;
        }

        if (type == MouseEventType.MouseDown && canClick ) {
            // Replays the clip set by SetupGoodSyllabeIndex; a press while it is still playing is
            // ignored.
            if (reListenSound != null)
            {
                if (!reListenSound.isPlaying)
                {
                    reListenSound.Play();
                }
            }
            else {
                reListenSound = sManager.Play(speechFXClip[goodSyllabeIndex]);
            }
        }
    }

    void BottleClicked(GameObject target, MouseEventType type) {
        if (type == MouseEventType.MouseDown && canClick ) {

            BottleController targetController = target.GetComponent<BottleController>();

            // A bottle that was already pressed wrongly, or is already flying to a spot, ignores
            // further presses.
            if (!targetController.canBeClicked)
            {
                return;
            }

            if (targetController.bottleSyllabe.CurrentChildIndex== goodSyllabeIndex)
            {
                Debug.Log("GOOD CLICK");
                //FX for this situation
                sManager.Play(clickFXClip);

                targetController.canBeClicked = false;

                canListenToSound = false;

                // The handler is removed so the flying bottle ignores presses; ExplodeBottle adds
                // it back.
                target.GetComponent<MouseEventSystem>().MouseEvent -= BottleClicked;//remove handler

                DG.Tweening.ShortcutExtensions.DOKill(target.transform);//stop moving 

                //stop all other bottles and desactivate them !!
                foreach (GameObject bottle in bottles) {
                    if (bottle != target) {
                        bottle.GetComponent<BottleController>().StopInvoke();//stop invoke
                        bottle.transform.DOKill();//stop any movements
                        bottle.SetActive(false);//dissapear
                    } 
                }

                // Index into spotsInUse. When rndSpot runs out later, the game ends.
                var spotToClean= rndSpot.getRandom();

                //target move to spot
                DG.Tweening.ShortcutExtensions.DOMove(target.transform,spotsInUse[spotToClean].transform.position ,BottleMoveToDirtTime).SetEase(Ease.Linear);

                //shake target and wait for shake to end
                DG.Tweening.ShortcutExtensions.DOShakeRotation(target.transform, 0.5f, 90, 10, 90).SetEase(Ease.Linear).SetDelay(BottleMoveToDirtTime).OnComplete((() =>
                {
                    //explode and restart all other bottles movement
                    ExplodeBottle(target,spotToClean);
                }));

            }
            else {
                Debug.Log("BAD CLICK");
                //change state at bad click
                sManager.Play(badFXClip);

                // Only this bottle is locked; the others can still be pressed, so each wrong press
                // costs one life.
                targetController.canBeClicked = false;

                //bad special FX
                var fx = Instantiate(badEffectPrefab, target.transform.position , Quaternion.identity);
                fx.transform.parent = target.transform;

                // Ends the game with die(0) when decreaseLifes reports zero.
                if (lifeHUD.decreaseLifes() == 0)
                {
                    canClick = false;
                    Debug.Log("END GAME BAD");
                    die(0);
                }
            }
        }
    }

    void ExplodeBottle(GameObject targetBottle,int spotToClean) {

        Instantiate(goodEffectPrefab, targetBottle.transform.position , Quaternion.identity);
        sManager.Play(goodFXClip);

        var target = targetBottle.GetComponent<BottleController>();

        // Frees this syllable for GetNewSyllabeIndex. It is the target, because the gate stayed
        // closed during the flight, so this also reopens target choice.
        RemoveSyllabeFromUsedList(target.bottleSyllabe.CurrentChildIndex);

        targetBottle.SetActive(false);//dissapear
        target.RestartMoving();//continue moving

        //restart move bottles
        foreach (GameObject bottle in bottles)
        {
            if (bottle != targetBottle)
            {
                bottle.GetComponent<BottleController>().RestartMoving();//continue moving
            }
        }

        spotsInUse[spotToClean].SetActive(false);

        targetBottle.GetComponent<MouseEventSystem>().MouseEvent += BottleClicked;

        //continue
        bearHeadChangeNr += 1;
        // Advances the head every bearHeadChangeAfterNrSpots cleanings. With 3, the third, sixth
        // and later cleanings each move to the next child, and the last child stays once it is
        // reached.
        if (bearHeadChangeNr >= bearHeadChangeAfterNrSpots)
        {
            bearHeadChangeNr = 0;
            var index=bearHead.CurrentChildIndex + 1;
            if (index < bearHead.children.Length)
            {
                bearHead.setCurrentChildIndex(index);
            }
        }

        // Each correct press draws one spot from rndSpot. When it has none left, presses stop,
        // bottles freeze and their handlers are removed, and die(1) ends the game.
        if (!rndSpot.randomRule.hasNumbersLeft())
        {
            canClick = false;
            //stop all bottles and disappear
            CancelInvoke();
            foreach (var bottle in bottles)
            {
                bottle.transform.DOKill();
                bottle.GetComponent<MouseEventSystem>().MouseEvent -= BottleClicked;
            }
            Debug.Log("END GAME GOOD");
            die(1);
        }
    }

    /// <summary>
    /// Picks numberOfDirtSpots spots, hides the rest and builds rndSpot over the chosen list;
    /// canClick is enabled only after that.
    /// </summary>
    void putQ() {
        //calculez pozitiile random
        var rnd = new Randomizer(spots, true);
        //stric numberofDirtSpots de
        for (int i = 0; i < numberOfDirtSpots; i++)
        {
            spotsInUse.Add(spots[rnd.getRandom()]);
        }

        foreach (var item in spots)
        {
            if (!spotsInUse.Contains(item))
            {
                item.SetActive(false);
            }
        }

        rndSpot = new Randomizer(spotsInUse, false);

        canClick = true;
    }

    /// <summary>
    /// Returns a syllable index that no bottle currently holds and records it as used. At least one
    /// index must be free, or the loop does not end. Each call also gives SetupGoodSyllabeIndex a
    /// chance to pick a target.
    /// </summary>
    public int GetNewSyllabeIndex() {

        int newIndex;

        do
        {
            newIndex=rndSyllabe.getRandom();
        } while (usedSyllabeIndexes.Contains(newIndex));

        usedSyllabeIndexes.Add(newIndex);

        SetupGoodSyllabeIndex();

        return newIndex;
    }

    /// <summary>
    /// Picks a target only while the gate is open. It collects the syllables of bottles whose tween
    /// is playing and has run at most two seconds (loops included), then picks one with
    /// Random.Range, whose upper bound is exclusive so every entry can be chosen, and voices it. If
    /// no bottle qualifies, it returns with the gate still open, so a later call tries again.
    /// </summary>
    void SetupGoodSyllabeIndex() {
        if (canSetupGoodSyllabe) {

            if (usedSyllabeIndexes.Count == 0) { return; } //solve bug condition where all bottles are destroyed evwerhere ^^
            //find all appearing bottles with lt 2 seconds liife
            List<int> bottleIndexes = new List<int>();
            for (int i=0;i < bottles.Length ; i++)
            {
                var bottleController = bottles[i].GetComponent<BottleController>();
                var tweener = bottleController.thisTweener;

                if (tweener != null && tweener.IsPlaying() && tweener.Elapsed(true) <= 2)
                {
                    bottleIndexes.Add(bottleController.bottleSyllabe.CurrentChildIndex);
                }
            }
            if (bottleIndexes.Count == 0) { return; }

            goodSyllabeIndex = bottleIndexes[UnityEngine.Random.Range(0, bottleIndexes.Count)];

            canSetupGoodSyllabe = false;

            Debug.Log("good syllabe: " + bottles[0].transform.GetChild(0).GetChild(goodSyllabeIndex))  ;

            canListenToSound = true;

            reListenSound = sManager.Play(speechFXClip[goodSyllabeIndex]);
        }
    }

    /// <summary>
    /// Freeing the current target reopens the gate, so the next GetNewSyllabeIndex call can choose
    /// a new one.
    /// </summary>
    public void RemoveSyllabeFromUsedList(int syllabeToRemove)
    {
        if (usedSyllabeIndexes.Contains(syllabeToRemove))
        {
            usedSyllabeIndexes.Remove(syllabeToRemove);
        }
        if (syllabeToRemove == goodSyllabeIndex)
        {
            canSetupGoodSyllabe = true;
        }
    }
}
