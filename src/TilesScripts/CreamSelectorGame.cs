/*
 * Runs a letter quiz: each round picks a random letter, speaks it, then reveals the jars one by
 * one while naming the item each shows, and the player must click the jar whose item starts with
 * that letter. Start loads sounds and hooks events before the first putQ; showCreams opens input,
 * a right click hides the jars and the last hide tween starts the next putQ or ends with die(1)
 * after toAsk rounds. Wrong clicks cost a life and die(0) follows when none remain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Common;
using EduUtils.Sound;
using EduUtils.Interface.Data;

public class CreamSelectorGame : EduUtils.Interface.MainGameScript
{
    /// <summary>
    /// Number of rounds; putQ counts them in asked and doneLastHide ends the game once asked
    /// reaches this, so with 5 the fifth correct answer leads to die(1).
    /// </summary>
    public int toAsk = 5;

    public EduUtils.GameUtil.LifeHUD lifeHUD;

    public AudioClip goodFXsound;
    public AudioClip badFXsound;
    /// <summary>
    /// Indexed like the children of letters, and jarSpeechFX like the children of each jar's
    /// creems, since clips are played at the matching CurrentChildIndex.
    /// </summary>
    public AudioClip[] letterSpeechFX;
    public AudioClip[] jarSpeechFX;

    public GameObject relistenLetterButton;
    public ParticleSystemCleaner goodEffectPrefab;

    public CreamScript[] creams;
    public ObjectSequence letters;

    private Randomizer letterRandom;
    /// <summary>
    /// Jars clicked this round, so a second click on the same jar neither scores nor costs another
    /// life; putQ replaces the list each round.
    /// </summary>
    private List<GameObject> alreadyClicked;

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip[] letterSpeechFXClip;
    private SoundClip[] jarSpeechFXClip;

    private AudibleSound reListenLetterSound;
    private AudibleSound reListenJarSound;

    private bool canRelistenLetter = false;

    [ReadOnly] public bool canClick = false;
    [ReadOnly] public int asked = 0;

    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        //ASSIGN SFX
        goodFXClip = sManager.addSound(goodFXsound, "SFX");
        badFXClip = sManager.addSound(badFXsound, "SFX");
        //letters SFX
        letterSpeechFXClip = new SoundClip[letterSpeechFX.Length];
        for (int i = 0; i < letterSpeechFX.Length; i++)
        {
            letterSpeechFXClip[i] = sManager.addSound(letterSpeechFX[i], "VOICE");
        }
        //Creams SFX
        jarSpeechFXClip = new SoundClip[jarSpeechFX.Length];
        for (int i = 0; i < jarSpeechFX.Length; i++)
        {
            jarSpeechFXClip[i] = sManager.addSound(jarSpeechFX[i], "VOICE");
        }
        //ASSIGN SOUND LEVEL
        sManager.getLayerByName("BACKGROUND").Volume = SaveDataManager.getInstance().backgroundVolume;
        sManager.getLayerByName("SFX").Volume = SaveDataManager.getInstance().sfxVolume;
        sManager.getLayerByName("VOICE").Volume = SaveDataManager.getInstance().voiceVolume;

        //ASSIGN BUTTON
        relistenLetterButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += RelistenLetterButtonClicked;
        //prepate creams
        foreach (CreamScript cream in creams)
        {
            cream.ListenClicked += Cream_ListenClicked;
            cream.JarClicked += Cream_JarClicked;
            // Jars start tilted 30 degrees and scaled to zero, the pose showCreams animates them
            // out of and hideCreams returns them to.
            cream.gameObject.transform.set2DRotation(30);
            cream.transform.localScale = Vector3.zero;
        }
        //PrepareLetters
        letterRandom = new Randomizer(letters.children);

        putQ();
    }

    private void RelistenLetterButtonClicked(GameObject target, MouseEventType type)
    {
        if (!canRelistenLetter)
            return;
        if (type == MouseEventType.mouseDown)
        {
            if (canClick)
            {
                // Replays only when neither voice is playing; if either was never created, the
                // letter clip is played fresh instead.
                if (reListenLetterSound != null && reListenJarSound != null)
                {
                    if (reListenLetterSound.isPlaying == false && reListenJarSound.isPlaying == false)
                    {
                        reListenLetterSound.Play();
                    }
                }
                else
                {
                    reListenLetterSound = sManager.Play(letterSpeechFXClip[letters.CurrentChildIndex]);
                }
            }
        }
    }

    void putQ()
    {
        alreadyClicked = new List<GameObject>();

        letters.setCurrentChildIndex(letterRandom.getRandom(false));

        List<int> good = new List<int>();
        List<int> bad = new List<int>();

        for (int i = 0; i < creams[0].creems.children.Length; i++)
        {
            // All jars are read through the first jar's creems children. With letter B and items
            // Bear, Cat, Dog, Fish, good becomes [0] and bad [1, 2, 3]; the check ignores case.
            if (creams[0].creems.children[i].name.ToUpper().StartsWith(letters.CurrentChild.name.ToUpper()))
            {
                good.Add(i);
            }
            else
            {
                bad.Add(i);
            }
        }

        // One good and three bad picks, one per jar; a fifth jar would index past this array.
        int[] chosen = new int[4];

        chosen[0] = (good.Count == 0)//if its lacking an Good asset we use first asset from list
            ? 0
            : good[new Randomizer(good).getRandom(false)];

        Randomizer badRand = new Randomizer(bad);

        for (int i = 0; i < 3; i++)
        {
            chosen[i + 1] = bad[badRand.getRandom(false)];
        }

        Debug.Log("Choices in original order: " + chosen.ArrayToString());
        ArrayUtils.randomize(ref chosen);
        Debug.Log("Choices in random order: " + chosen.ArrayToString());

        for (int i = 0; i < creams.Length; i++)
        {
            creams[i].creems.setCurrentChildIndex(chosen[i]);
        }

        Debug.Log("Litera " + letters.CurrentChild.name);

        // The letter voice plays first; showCreams waits its length before revealing any jar.
        reListenLetterSound = sManager.Play(letterSpeechFXClip[letters.CurrentChildIndex]);

        StartCoroutine(showCreams(reListenLetterSound.Length));

        asked++;
    }

    /// <summary>
    /// Per jar: scale up over 0.5 s, after 0.25 s start the bounce back upright, after another 0.25
    /// s speak the jar's item and wait for that clip. With four jars and 1 s clips the last name
    /// ends 6 s after the letter.
    /// </summary>
    IEnumerator showCreams(float delay)
    {
        yield return new WaitForSeconds(delay);
        for (int i = 0; i < creams.Length; i++)
        { 
            creams[i].transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(0.25f);
            creams[i].transform.DORotate(Vector3.zero, 1f).SetEase(Ease.OutBounce);
            yield return new WaitForSeconds(0.25f);
            this.reListenJarSound = sManager.Play(jarSpeechFXClip[creams[i].creems.CurrentChildIndex]);
            yield return new WaitForSeconds(reListenJarSound.Length);
        }
        canRelistenLetter = true;
        canClick = true;
    }

    private void hideCreams()
    {
        for (int i = 0; i < creams.Length; i++)
        {
            // Each jar starts 0.25 s after the previous one. The last jar's 1 s rotation has the
            // longest tween and the largest delay, so its completion ends the whole hide; with
            // four jars that is 1.75 s.
            creams[i].transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.Linear).SetDelay(0.25f * i);
            Tweener t = creams[i].transform.DORotate(new Vector3(0, 0, 30), 1f).SetEase(Ease.OutBounce).SetDelay(0.25f * i);

            if (i == creams.Length - 1)
            {
                t.OnComplete(doneLastHide);
            }
        }
    }
    private void doneLastHide()
    {
        if (asked < toAsk)
        {
            putQ();
        }
        else
        {
            Debug.Log("end game good!");
            die(1);
        }
    }

    void Cream_JarClicked(CreamScript target)
    {
        if (!canClick)
            return;

        if (alreadyClicked.Contains(target.gameObject))
            return;

        // First character of the jar's item, upper-cased, compared with the letter's name, so the
        // letter objects must be named as single upper-case letters to match.
        string character=target.creems.CurrentChild.name.ToCharArray()[0].ToString().ToUpper();
        if (letters.CurrentChild.name == character)
        {
            Debug.Log("Good click!");
            sManager.Play(goodFXClip);
            canClick = false;
            canRelistenLetter = false;
            alreadyClicked.Add(target.gameObject);

            Instantiate(goodEffectPrefab, target.transform.position, Quaternion.identity);

            hideCreams();
        }
        else
        {
            Debug.Log("Bad click!");
            sManager.Play(badFXClip);
            alreadyClicked.Add(target.gameObject);
            // A wrong jar is remembered so it costs only one life; the game ends when the HUD
            // reports none left.
            if (lifeHUD.decreaseLifes() == 0)
            {
                canClick = false;
                die(0);
            };
        }

    }
    void Cream_ListenClicked(CreamScript target)
    {
        if (!canClick)
            return;

        if (reListenLetterSound != null && reListenJarSound != null)
        {
            if (reListenLetterSound.isPlaying == false && reListenJarSound.isPlaying == false)
            {
                reListenJarSound = sManager.Play(jarSpeechFXClip[target.creems.CurrentChildIndex]);
            }
        }
        else
        {
            reListenJarSound = sManager.Play(jarSpeechFXClip[target.creems.CurrentChildIndex]);
        }
    }
    
}
