/*
 * Runs a combination round: SetAsNew picks an unused good item, drops it into view and speaks its
 * name, then the player clicks four slots in order. Each click goes through ValidateSequence to
 * DoStart, which draws a random picture of that item for the slot, speaks it and judges the
 * previous slot, then a drop tween ends in CheckCombination. A wrong slot costs a life and, via
 * BadEffectDone and Reload, restarts with the same item. Pictures 1 to 4 in slots 0 to 3 open the
 * lock, and NewInstance resets for the next SetAsNew until toAsk rounds are won.
 */
using EduUtils.Visual;
using EduUtils.Events;
using DG.Tweening;
using EduUtils.Interface.Data;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Sound;
using EduUtils.GameUtil;

public class ObjectCombinationSign : EduUtils.Interface.MainGameScript
    {

    public AudioClip goodFX;
    public AudioClip clickFX;
    public AudioClip badFX;

    /// <summary>
    /// speechFXClip mirrors this as [good item][picture]: index 0 is spoken when a good item is
    /// chosen, 1 and up when that picture lands in a slot.
    /// </summary>
    public MultiDimensionalAudioclipArray[] speechFX;
    public LifeHUD lifes;

    private Transform childComponent;
    private DOTweenAnimation TweenAnim;

    //Rerturneaza pozitia initiala a spin-erul pt a ma asigura ca se va intoarce la pozitia initiala si adevarat
    public ObjectSequence GoodSet;
    public ObjectSequence GoodWordSet;
    /// <summary>
    /// Four slot sets; each child is one good item holding an inner sequence whose index 0 is what
    /// resets restore and DoStart never draws. Slot i is correct when its inner index is i + 1.
    /// </summary>
    public ObjectSequence[] Setts;
    public ObjectSequence[] WordSetts;
    private Vector3[] initialPositions;

    private Vector3 goodSetInitialPosition;
    private Vector3 LacatInitialPosition;

    //returneaza lacatul si particulele cand ii corect
    public ParticleSystemCleaner CorrectStarsFX, badStarFX;
    public GameObject[] lacat;
    public GameObject effectPosition;

    /// <summary>
    /// Cleared while a drop tween runs, so clicks are ignored until CheckCombination, Reload or the
    /// GoodSet arrival turns it back on.
    /// </summary>
    private bool canClick = true;
    /// <summary>
    /// Set false when the last round is won, so the SetAsNew still pending from NewInstance does
    /// nothing.
    /// </summary>
    private bool canInvoke = true;

    public int toAsk = 3;
    [ReadOnly] public int Asked = 0;

    // incepe jocul cu o combinatie
    private Randomizer goodChildIndexRnd;
    [HideInInspector]public int goodChildIndex;
    /// <summary>
    /// Good items already used this game, so SetAsNew never repeats one.
    /// </summary>
    private List<int> goodItems=new List<int>();

    //pozele care sunt scoase aleatoriu
    private List<int> usedChildIndex = new List<int>();

    //variabilele pentru a verifica daca colliderele au o poza sau nu
    public GameObject[] ColliderObjects;
    /// <summary>
    /// Flag of the last clicked collider: false sends a new picture into an empty slot, true sends
    /// the current one down and redraws.
    /// </summary>
    private HasImage hasImage;

    //tapul pe care l-am dat e spinnerul nostru
    private int targetIndex;

    //ma ajuta sa stiu ce set are un EOP curent daca poza pe care am atasat-o e buna sau nu
    [HideInInspector]public int getChildIndex;

    //ajuta sa astept ca un EOP sa apese butonul(da sa il apese sau EOP-ul nu are gresit alegerea)
    private bool onSettsComplete;

    //pt a muta de pe o pozitie
    public GameObject[] TransformPosition;
    /// <summary>
    /// Indexed like TransformPosition, with index i + 1 belonging to Setts[i]; index 0 of
    /// TransformPosition is the GoodSet target.
    /// </summary>
    public GameObject[] bottomPositions;

    /// <summary>
    /// Set when a slot is judged wrong; while set, CheckCombination keeps input off so only Reload
    /// reopens it.
    /// </summary>
    private bool foundBad = false;


    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip clickFXClip;
    private SoundClip badFxClip;
    private SoundClip[][] speechFXClip;

    // Start is called before the first frame update
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX,"SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");
        badFxClip = sManager.addSound(badFX, "SFX");

        speechFXClip = new SoundClip[speechFX.Length][];
        for (int i = 0; i < speechFX.Length; i++)
        {
            speechFXClip[i] = new SoundClip[speechFX[i].elements.Length];
            for (int j = 0; j < speechFX[i].elements.Length; j++)
            {
                speechFXClip[i][j] = sManager.addSound(speechFX[i][j], "VOICE");
            }
        }

        //ASSIGN SOUND LEVEL
        sManager.getLayerByName("BACKGROUND").Volume = SaveDataManager.getInstance().backgroundVolume;
        sManager.getLayerByName("SFX").Volume = SaveDataManager.getInstance().sfxVolume;
        sManager.getLayerByName("VOICE").Volume = SaveDataManager.getInstance().voiceVolume;

        // incepe prima colider la inceperea jocului
        for (int i = 1; i < ColliderObjects.Length; i++)
        {
            // Only the first slot is clickable at start; each later collider is enabled by DoStart
            // when the one before it is used.
            ColliderObjects[i].GetComponent<BoxCollider2D>().enabled = false;
        }
        foreach (GameObject obj in ColliderObjects)
        {
            
            obj.GetOrAddComponent<MouseEventSystem>().MouseEvent += ValidateSequence;      
        }
        SetAsNew();

        Debug.Log("index:" + goodChildIndex);
    }

    void ValidateSequence(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.mouseDown)
        {
            if (canClick)
            {
                // playing sound
                sManager.Play(clickFXClip);

                //pentru a gasi indexul c lui target
                targetIndex = System.Array.IndexOf(ColliderObjects, target);
                // The collider's index doubles as the slot index into Setts, WordSetts,
                // initialPositions and, shifted by one, TransformPosition and bottomPositions.
                hasImage = target.GetComponent<HasImage>();
                if (!hasImage.HasAnImage)
                {
                    canClick = false;
                    // DoStart runs before the drop so the slot already shows its new picture, and
                    // targetIndex is the clicked slot when it judges the previous one.
                    DoStart();
                    Setts[targetIndex].transform.DOKill(false);
                    Setts[targetIndex].transform.position = initialPositions[targetIndex];
                    Setts[targetIndex].transform.DOMove(TransformPosition[targetIndex  + 1].transform.position, 1f).
                        SetEase(Ease.OutBounce).OnComplete(CheckCombination);
                    hasImage.HasAnImage = true;
                }
                // Daca nu exista o potrivire trebuie sa se miste pe aceeasi unde de unde a picat
                else
                {
                    // An occupied slot first drops out to its bottom point, then InitSett draws a
                    // new picture and drops it back in from the top.
                    Setts[targetIndex].transform.DOKill(false);
                    Setts[targetIndex].transform.position = TransformPosition[targetIndex  + 1].transform.position;
                    Setts[targetIndex].transform.DOMove(bottomPositions[targetIndex + 1].transform.position, 0.5f).OnComplete(() => { InitSett(); });
                    canClick = false;
                }
            }
        }
    }

    public void SetAsNew()
    {
        if (canInvoke)
        {
            // Positions are taken each round; the first call records scene positions, later calls
            // run after NewInstance has restored them.
            goodSetInitialPosition = GoodSet.transform.position;
            LacatInitialPosition = lacat[0].transform.position;

            initialPositions = new Vector3[Setts.Length];
            for (int i = 0; i < Setts.Length; i++)
            {
                initialPositions[i] = Setts[i].transform.position;
            }

            GoodSet.transform.DOMove(TransformPosition[0].transform.position, 1.5f).SetEase(Ease.OutBounce).
                OnComplete(()=>{ canClick = true; });

            // Asigura-te ca goodItem sa nu e intalnit de doua ori cand se face o actualizare
            goodChildIndexRnd = new Randomizer(GoodSet.children, true);
            // Redraws while the index is already in goodItems, so toAsk must not exceed the number
            // of good items.
            do
            {
                goodChildIndex = goodChildIndexRnd.getRandom(false);
            } 
            while (goodItems.Contains(goodChildIndex));

            goodItems.Add(goodChildIndex);

            //pt buba si girafa se seteaza index 0 pt ca setul incepe cu 1 
            GoodSet.setCurrentChildIndex(goodChildIndex);
            // Inner index 0 on the good item's picture and word sequences starts them from their
            // reset state before the slots are filled.
            GoodSet.CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(0);

            //pt setul de cuvinte al itemului bun
            GoodWordSet.setCurrentChildIndex(goodChildIndex);
            GoodWordSet.CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(0);
            if (GoodWordSet.gameObject.activeSelf == false)
            {
                GoodWordSet.gameObject.SetActive(true);
            }
            sManager.Play(speechFXClip[goodChildIndex][0]);

            //Seteaza aceleasi obiecte cand un nou joc nou incepe
            for (int i = 0; i < Setts.Length; i++)
            {
                // All slots and word sets switch to the same good item so the pictures drawn later
                // belong to it.
                Setts[i].setCurrentChildIndex(goodChildIndex);
                WordSetts[i].setCurrentChildIndex(goodChildIndex);
            }
        }
    }

    void DoStart()
    {
        ObjectSequence innerSequence = Setts[targetIndex].CurrentChild.GetComponent<ObjectSequence>();
        //Randomize inner sequence
        Randomizer innerSeqRand = Randomizer.CreateRandomizer<EduUtils.GameUtil.RandomizerRules.SemiRandom>(innerSequence.children, true);
        do
        {
            getChildIndex = innerSeqRand.getRandom(false);
        } while (getChildIndex == 0 || usedChildIndex.Contains(getChildIndex) || getChildIndex==oldImageIndex);
        oldImageIndex = getChildIndex;
        //showing words after the images are called
       
        innerSequence.setCurrentChildIndex(getChildIndex);
        WordSetts[targetIndex].CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(getChildIndex);
        if (WordSetts[targetIndex].gameObject.activeSelf == false)
        {
            WordSetts[targetIndex].gameObject.SetActive(true);
        }
        

        usedChildIndex.Add(getChildIndex);
        if (usedChildIndex.Count > 3)
        {
            usedChildIndex.Clear();
        }

        // The good item's first child and its tween are cached for the reveal below when slot 0
        // gets picture 1.
        childComponent = GoodSet.CurrentChild.transform.GetChild(0);
        TweenAnim = childComponent.GetComponent<DOTweenAnimation>();
        sManager.Play(speechFXClip[goodChildIndex][getChildIndex]);


        // Each later slot judges the one before it the first time it is clicked: slot 1 checks
        // slot 0 for picture 1, slot 2 checks slot 1 for 2, slot 3 checks slot 2 for 3. The
        // previous collider stays enabled until then, so a slot can be re-rolled until the next
        // slot is clicked.
        if (targetIndex == 0)
        {
            //Pentru a modifica si a face vizibila poza din Set daca e poza buna
            if (innerSequence.CurrentChildIndex == 1)
            {
                // Picture 1 in slot 0 matches the good item, so its picture is made fully opaque
                // at once and its tween stopped.
                childComponent.GetComponent<SpriteRenderer>().DOFade(1, 0).SetEase(Ease.Linear);
                if (TweenAnim != null)
                {
                    TweenAnim.DOKill();
                }
            }

            //activaza urmatorul collider pt inceperea unei noui verificari.
            ColliderObjects[1].GetComponent<BoxCollider2D>().enabled = true;
        }
        else if (targetIndex ==1)
        {
            ColliderObjects[0].GetComponent<BoxCollider2D>().enabled = false;
            ColliderObjects[2].GetComponent<BoxCollider2D>().enabled = true;

            // stop_1 makes this judgement happen once per attempt; Reload and NewInstance set it
            // back.
            if (stop_1 == true)
            {
                stop_1 = false;
                if (Setts[targetIndex - 1].CurrentChild.GetComponent<ObjectSequence>().CurrentChildIndex ==1)
                {
                    Instantiate(CorrectStarsFX, Setts[targetIndex - 1].transform.position, Quaternion.identity);
                }
                else
                {
                    // A wrong slot locks input and sets foundBad; with lives left, the bad stars'
                    // finish calls BadEffectDone, which restarts the attempt through Reload.
                    canClick = false;
                    foundBad = true;
                    sManager.Play(badFxClip);
                    if (lifes.decreaseLifes() == 0)
                    {
                        die(0);
                    }
                    else
                    {
                        Instantiate(badStarFX, Setts[targetIndex - 1].transform.position, Quaternion.identity).ParticleSystemDone += BadEffectDone;                       
                    }
                  
                }
            }
        }
        else if (targetIndex == 2)
        {
            ColliderObjects[1].GetComponent<BoxCollider2D>().enabled = false;
            ColliderObjects[3].GetComponent<BoxCollider2D>().enabled = true;
            
            if (stop_2 == true)
            {
                stop_2 = false;
                if (Setts[targetIndex - 1].CurrentChild.GetComponent<ObjectSequence>().CurrentChildIndex == 2)
                {
                    Instantiate(CorrectStarsFX, Setts[targetIndex - 1].transform.position, Quaternion.identity);
                }
                else
                {
                    canClick = false;
                    foundBad = true;
                    sManager.Play(badFxClip);
                    if (lifes.decreaseLifes() == 0)
                    {
                        die(0);
                    }
                    else
                    {
                        Instantiate(badStarFX, Setts[targetIndex - 1].transform.position, Quaternion.identity).ParticleSystemDone += BadEffectDone;
                    }
                }
            }
        }
        else if (targetIndex == 3)
        {
            ColliderObjects[2].GetComponent<BoxCollider2D>().enabled = false;
          
            if (stop_3 == true)
            {
                stop_3 = false;
                if (Setts[targetIndex - 1].CurrentChild.GetComponent<ObjectSequence>().CurrentChildIndex == 3)
                {
                    Instantiate(CorrectStarsFX, Setts[targetIndex - 1].transform.position, Quaternion.identity);
                }
                else
                {
                    canClick = false;
                    foundBad = true;
                    sManager.Play(badFxClip);
                    if (lifes.decreaseLifes() == 0)
                    {
                        die(0);
                    }
                    else
                    {
                        Instantiate(badStarFX, Setts[targetIndex - 1].transform.position, Quaternion.identity).ParticleSystemDone += BadEffectDone;
                    }
                }
            }
        }
    }
    void BadEffectDone(ParticleSystemEvent target)
    {
        StartCoroutine(Reload());
    }
    /// <summary>
    /// Called when an occupied slot has dropped out: draws a new picture, then drops the set from
    /// its start point back into its slot.
    /// </summary>
    void InitSett()
    {
        DoStart();
        Setts[targetIndex].transform.position = initialPositions[targetIndex];
        Setts[targetIndex].transform.DOMove(TransformPosition[targetIndex + 1].transform.position, 1f).
            SetEase(Ease.OutBounce).OnComplete(CheckCombination);
    }

    void CheckCombination()
    {
        // Reads the picture index now shown in each of the four slots; indexing needs Setts to
        // have at least four entries.
        ObjectSequence img1 = Setts[0].CurrentChild.GetComponent<ObjectSequence>();
        ObjectSequence img2 = Setts[1].CurrentChild.GetComponent<ObjectSequence>();
        ObjectSequence img3 = Setts[2].CurrentChild.GetComponent<ObjectSequence>();
        ObjectSequence img4 = Setts[3].CurrentChild.GetComponent<ObjectSequence>();

        // 1, 2, 3, 4 in slots 0 to 3 is the only winning order.
        if (img1.CurrentChildIndex == 1 && img2.CurrentChildIndex == 2 && img3.CurrentChildIndex == 3 && img4.CurrentChildIndex == 4)
        {
            Debug.Log("Ai finisat setul");
            sManager.Play(goodFXClip);
            canClick = false;
            for (int i = 0; i < ColliderObjects.Length; i++)
            {
                hasImage = ColliderObjects[i].GetComponent<HasImage>();
                hasImage.HasAnImage = false;
            }
            
            // The lock slides to lacat[1] while NewInstance waits 4 s before resetting.
            lacat[0].transform.DOMove(lacat[1].transform.position,2f).SetEase(Ease.Linear);
            Instantiate(CorrectStarsFX,effectPosition.transform.position,Quaternion.identity);
            StartCoroutine(NewInstance());
            Asked++;
            if(Asked>=toAsk)
            {
                Debug.Log("END GAME GOOD");
                canClick = false;
                die(1);
                canInvoke = false;
                for (int i = 0; i < ColliderObjects.Length; i++)
                ColliderObjects[i].GetComponent<BoxCollider2D>().enabled = false;
            }
        }
        else if (foundBad==false)
        {
            // Not solved and nothing judged wrong: clicking resumes. After a wrong slot, input
            // stays off until Reload.
            canClick = true;
        }

        // A zero means a slot has had no picture since the last reset, and a correct first three
        // leaves the last slot open; both keep onSettsComplete false. Otherwise all four show
        // pictures with the first three not 1, 2, 3, and slot 3's collider is turned off.
        if (img1.CurrentChildIndex == 0 || img2.CurrentChildIndex == 0 || img3.CurrentChildIndex == 0 || img4.CurrentChildIndex == 0
                              || (img1.CurrentChildIndex == 1 && img2.CurrentChildIndex == 2 &&
                               img3.CurrentChildIndex == 3))
        {
            onSettsComplete = false;
        }
        else
        {
            onSettsComplete = true;
        }

        if (onSettsComplete)
        {
            if (img1.CurrentChildIndex != 1 || img2.CurrentChildIndex != 2 || img3.CurrentChildIndex != 3 || img4.CurrentChildIndex != 4)
            {
                ColliderObjects[3].GetComponent<BoxCollider2D>().enabled = false;
            }
        }
    }
    

    IEnumerator Reload()
    {
        // Runs after the bad stars finish, plus one more second, then restores the current good
        // item for another attempt with no slot filled.
        yield return new WaitForSeconds(1f);
        Debug.Log("Bad Combination");

        
        //efectele care se activeaza cand este o gresala se refac
        for (int i = 0; i < Setts.Length; i++)
        {
            Setts[i].transform.position = initialPositions[i];
        }

        foreach (ObjectSequence obj in WordSetts)
        {
            if (obj.gameObject.activeSelf)
            {
                obj.gameObject.SetActive(false);
            }
        }

        canClick = true;
        foundBad = false;

        stop_1 = true;
        stop_2 = true;
        stop_3 = true;

        ColliderObjects[0].GetComponent<BoxCollider2D>().enabled = true;
        for (int i = 1; i < ColliderObjects.Length; i++)
        {
            ColliderObjects[i].GetComponent<BoxCollider2D>().enabled = false;
        }

        for (int i = 0; i < Setts.Length; i++)
        {
            Setts[i].setCurrentChildIndex(goodChildIndex);
            Setts[i].CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(0);
        }

        //Seteaza aceleasi obiecte cand se face un reset la joc
        for (int i = 0; i < Setts.Length; i++)
        {
            Setts[i].setCurrentChildIndex(goodChildIndex);          
        }

        for (int i = 0; i < ColliderObjects.Length; i++)
        {
            hasImage = ColliderObjects[i].GetComponent<HasImage>();
            hasImage.HasAnImage = false;
        }
    }

    IEnumerator NewInstance()
    {
        // Waits 4 s for the win effects, then schedules SetAsNew one second later; the resets
        // below run at once, so SetAsNew records the restored positions.
        yield return new WaitForSeconds(4f);
        Invoke("SetAsNew", 1);

        //efectele care se activeaza cand este corect
        if (GoodWordSet.gameObject.activeSelf == true)
        {
            GoodWordSet.gameObject.SetActive(false);
        }
        foreach (ObjectSequence obj in WordSetts)
        {
            if (obj.gameObject.activeSelf)
            {
                obj.gameObject.SetActive(false);
            }
        }

        stop_1 = true;
        stop_2 = true;
        stop_3 = true;
    
        ColliderObjects[0].GetComponent<BoxCollider2D>().enabled = true;
        for (int i = 1; i < ColliderObjects.Length; i++)
        {
            ColliderObjects[i].GetComponent<BoxCollider2D>().enabled = false;
        }

        for (int i = 0; i < Setts.Length; i++)
        {
            Setts[i].setCurrentChildIndex(goodChildIndex);
            Setts[i].CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(0);
        }

        GoodSet.transform.position = goodSetInitialPosition;
        lacat[0].transform.position = LacatInitialPosition;
        for (int i = 0; i < Setts.Length; i++)
        {
            Setts[i].transform.position = initialPositions[i];
        }
    }
    //bool ajuta verificarii pt seturile pentru a nu gasi bugg-uri
     public bool stop_1 = true;
     /// <summary>
     /// Per-attempt flags, one per judged slot, so each of slots 0 to 2 is judged only once until
     /// Reload or NewInstance resets them.
     /// </summary>
     private bool stop_2 = true, stop_3 = true;
    // ajuta la a evita repetitia pozelor
    private int oldImageIndex = -1;
    }
