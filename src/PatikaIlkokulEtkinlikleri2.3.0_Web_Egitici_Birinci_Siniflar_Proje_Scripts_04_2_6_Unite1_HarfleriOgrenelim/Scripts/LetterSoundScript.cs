/*
 * Runs a letter-sound quiz. Start registers the clips with the sound manager, applies the saved
 * volume to each layer, hooks the relisten button and builds a word randomizer, then calls putQ.
 * putQ shows an unused word's letters, picks the correct one and plays the voice clip whose name
 * matches it. Letter clicks go to CheckLetterSound, which either rewards and schedules the next
 * question or costs a life. canClick blocks input between a correct answer and the next question,
 * and after the game ends.
 */
using System;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using DG.Tweening;
using EduUtils.Sound;
using System.Collections.Generic;
using EduUtils.Interface.Data;
using EduUtils.Visual;
using UnityEngine;

public class LetterSoundScript : MainGameScript
{
    /// <summary>
    /// Number of correct answers that wins the game; asked counts up to it.
    /// </summary>
    private int toAsk = 7;
    [ReadOnly]
    public bool canClick = true;
    public LifeHUD lifeHUD;
    public AudioClip goodFXSound , badFXSound;
    public AudioClip[] speechFX;
    public ParticleSystemCleaner GoodFx, BadFx;
    public GameObject relistenButton;


    public ObjectSequence Words;
    public GameObject[] Letters;
    private Randomizer WordsChildIndex;
    private Randomizer GoodLetterIndex;
    private Transform[] LetterInteract;
    private int goodIndex;
    /// <summary>
    /// Word indices already shown; putQ draws again while the draw is in this list, so a word does
    /// not come back in one session.
    /// </summary>
    private List<int> DuplicatedRange = new List<int>();
    [ReadOnly]
    public int asked;

    private Animator goodFruitAnim;

    private SoundManager sManager;
    private SoundClip goodFXClip, badFXClip;
    private SoundClip[] speechFXClip;
    private AudibleSound reListenSound;
    private int speechIndex;

    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFXSound, "SFX");
        badFXClip = sManager.addSound(badFXSound, "SFX");
        speechFXClip = new SoundClip[speechFX.Length];
        for (int i = 0; i < speechFX.Length; i++)
        {
            speechFXClip[i] = sManager.addSound(speechFX[i], "VOICE");
        }
        sManager.getLayerByName("BACKGROUND").Volume = SaveDataManager.getInstance().backgroundVolume;
        sManager.getLayerByName("SFX").Volume = SaveDataManager.getInstance().sfxVolume;
        sManager.getLayerByName("VOICE").Volume = SaveDataManager.getInstance().voiceVolume;

        relistenButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += RelistenButtonClicked;
        WordsChildIndex = new Randomizer(0, 29, true);
        putQ();
    }
    private void putQ()
    {
        canClick = true;
        int currentIndex;
        do{ currentIndex = WordsChildIndex.getRandom(false);}while(DuplicatedRange.Contains(currentIndex));
        DuplicatedRange.Add(currentIndex);
        Words.setCurrentChildIndex(currentIndex);
        // GetComponentsInChildren also returns the word's own transform at index 0, so the letters
        // start at index 1.
        LetterInteract = Letters[currentIndex].GetComponentsInChildren<Transform>();
        StartCoroutine(ShowLetters());
        GoodLetterIndex = new Randomizer(LetterInteract,true);
        // Index 0 is the parent transform, not a letter, so it is drawn again.
        do{goodIndex = GoodLetterIndex.getRandom(false);}while(goodIndex == 0);
        Debug.Log("Good index: "+goodIndex);
        // The voice clip is found by matching the letter object's name to the AudioClip name.
        speechIndex = GetSpeechIndex(LetterInteract[goodIndex].name);
        Debug.Log(LetterInteract[goodIndex].name);
        // The handle is kept so the relisten button can replay the same clip.
        reListenSound = sManager.Play(speechFXClip[speechIndex]);
    }
    private int GetSpeechIndex(string letterName)
    {
        // Linear search by name; if nothing matches, index 0 is returned and the first clip plays.
        int foundIndex = 0;
        for(int i = 0;i < speechFX.Length;i++)
        {
            if(speechFX[i].name == letterName)
            {
                foundIndex = i;
                break;
            }
        }
        return foundIndex;
    }
    private void RelistenButtonClicked(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.LeftClick && canClick == true)
        {
            if(reListenSound != null)
            {
                // Replays only when the clip has stopped, so presses during playback do not
                // overlap it.
                if(!reListenSound.isPlaying)
                {
                    reListenSound.Play();
                }
            }
            else
            {
                reListenSound = sManager.Play(speechFXClip[speechIndex]);
            }
        }

    }
    /// <summary>
    /// Grows each letter (from index 1) to scale 1 with an elastic tween, 0.1 s apart. Each letter
    /// gets its collider and click handler only after its wait, so letters become clickable one by
    /// one.
    /// </summary>
    private System.Collections.IEnumerator ShowLetters()
    {
        for(int i = 1;i < LetterInteract.Length;i++)
        {
            LetterInteract[i].transform.DOScale(1f,1.5f).SetEase(Ease.OutElastic);
            yield return new WaitForSeconds(0.1f);
            LetterInteract[i].gameObject.AddComponent<CircleCollider2D>();
            LetterInteract[i].gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += CheckLetterSound;
            LetterInteract[i].GetComponent<CircleCollider2D>().enabled = true;
        }
    }

    private void CheckLetterSound(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.LeftClick && canClick == true)
        {
            // Position of the clicked letter in the current word's transform array, which is
            // compared with goodIndex.
            int currentLetterIndex = Array.IndexOf(LetterInteract,target.transform);
            // Disabling the collider keeps a letter from being clicked twice. A wrong letter stays
            // disabled for the rest of the question.
            LetterInteract[currentLetterIndex].GetComponent<CircleCollider2D>().enabled = false;
        
            if(currentLetterIndex == goodIndex && canClick == true)
            {
                Debug.Log("Good Click");
                sManager.Play(goodFXClip);
                canClick = false;
                LetterInteract[currentLetterIndex].transform.DOScale(1.5f,1f).SetEase(Ease.OutElastic);
                LetterInteract[currentLetterIndex].GetComponent<SpriteRenderer>().sortingOrder = 2;
                goodFruitAnim = LetterInteract[currentLetterIndex].GetComponent<Animator>();
                goodFruitAnim.enabled = true;
                goodFruitAnim.Play("fruitgood", 0);
                Instantiate(GoodFx,target.transform.position,Quaternion.identity);
                // Example with toAsk 7: the seventh correct click ends the game through FinishGame
                // after 1 s. Earlier ones call putQ after 2 s, which leaves time for the fruit
                // animation.
                asked++;
                if( asked >= toAsk ){StartCoroutine(FinishGame());}
                else{Invoke("putQ",2);}
            }
            else 
            {
                Debug.Log("Bad Click");
                sManager.Play(badFXClip);
                // Losing the last life ends the game at once. The bad effect and shrink below
                // still run.
                if(lifeHUD.decreaseLifes() == 0)
                {
                    canClick = false;
                    if(goodFruitAnim != null)
                        goodFruitAnim.enabled = false;
                    die(GameEndType.Negative);
                }
                Instantiate(BadFx,target.transform.position,Quaternion.identity);
                LetterInteract[currentLetterIndex].transform.DOScale(0.8f,1f).SetDelay(1f).SetEase(Ease.OutElastic);
            }
        }
    }
    /// <summary>
    /// Waits 1 s so the last success animation can play, then stops it, blocks input and reports a
    /// positive end.
    /// </summary>
    private System.Collections.IEnumerator FinishGame()
    {
        yield return new WaitForSeconds(1);
        Debug.Log("END GAME GOOD");
        goodFruitAnim.enabled= false;
        canClick = false;
        die(GameEndType.Positive);
    }
}
