/*
 * Runs a sign-choosing listening game. ObjectSign shows either its good or its bad sequence, and
 * SignMouseEvent forwards clicks on a sign to signMouseEvent. Each putQ picks one good position,
 * gives every sign a random sprite for its state and starts showSigns. showSigns drops the signs
 * in one by one, playing each sign's voice clip. A correct click fills the bar, slides the head
 * and, once the particle effect ends, either resets for another round or finishes the game. Wrong
 * clicks cost a life, but only once per sign per round.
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

public class ObjectSign : MonoBehaviour
{
    public ObjectSequence good;
    public ObjectSequence bad;

    public Vector3 visiblePosition;

    public Vector3 hiddentPosition;

    /// <summary>
    /// The good sequence's active flag is the single source of truth. Setting it always shows
    /// exactly one of the two sequences.
    /// </summary>
    public bool isGood
    {
        get { return good.gameObject.activeSelf; }
        set { good.gameObject.SetActive(value); bad.gameObject.SetActive(!value); }
    }
}

public class SignGame : MainGameScript
{
    public LifeHUD lifeHUD;

    public AudioClip goodFX;
    public AudioClip badFX;

    public float signTimeScale = 0.5f;

    public MultiDimensionalAudioclipArray[] speechFX;

    public ParticleSystemCleaner goodEffect;
    public ParticleSystemCleaner badffect;

    public GameObject[] relistenButtons;

    public ObjectSign[] signs;

    public bool canClick;

    public ScalingBar bar;

    public Transform head;
    public Transform headTarget;

    public int toAsk = 5;

    [ReadOnly]
    public int asked = 0;

    private Randomizer goodRandom;
    private Randomizer badRandom;
    private Randomizer goodPositionRandom;

    /// <summary>
    /// Signs already punished this round; putQ replaces the list each round.
    /// </summary>
    private List<ObjectSign> badClicks;

    /// <summary>
    /// The running showSigns coroutine, which resetSigns stops if the signs are still being shown.
    /// </summary>
    private Coroutine currentRoutine;

    private SoundManager sManager;

    private SoundClip goodFXClip;
    private SoundClip badFXClip;

    private SoundClip[][] speechFXClip;

    private AudibleSound reListenSound;

    private bool canRelistenSound = false;

    // Start is called before the first frame update
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX,"SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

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

        foreach (GameObject g in relistenButtons)
            g.GetOrAddComponent<MouseEventSystem>().MouseEvent += new MouseEventSystem.MouseDelegate(RelistenButtonClicked);

        foreach (ObjectSign _sign in signs)
            _sign.gameObject.AddComponent<SignMouseEvent>().MouseEvent += new SignMouseEvent.MouseDelegate(signMouseEvent);

        // Both sprite randomizers read the children of sign 0 only, so all signs need matching
        // sequence sizes.
        goodRandom = new EduUtils.GameUtil.Randomizer(signs[0].good.children, false);
        badRandom = new EduUtils.GameUtil.Randomizer(signs[0].bad.children, false);
        goodPositionRandom = Randomizer.CreateRandomizer<EduUtils.GameUtil.RandomizerRules.SemiRandom>(signs, false);

        putQ();
    }

    void RelistenButtonClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.UP && this.canClick && this.canRelistenSound)
        {
            int targetIndex = System.Array.IndexOf(relistenButtons, target);

            int _signsrootIndex;
            int _signSubIndex;

            // Row 0 of speechFXClip holds good clips and row 1 holds bad clips, chosen by which
            // sequence the sign shows.
            if (signs[targetIndex].isGood)
            {
                _signsrootIndex = 0;
                _signSubIndex = signs[targetIndex].good.CurrentChildIndex;
            }
            else
            {
                _signsrootIndex = 1;
                _signSubIndex = signs[targetIndex].bad.CurrentChildIndex;
            }


            if (reListenSound != null)
            {
                if (!reListenSound.isPlaying)
                    reListenSound = sManager.Play(speechFXClip[_signsrootIndex][_signSubIndex]);
            }
            else
                reListenSound = sManager.Play(speechFXClip[_signsrootIndex][_signSubIndex]);
        }
    }

    void signMouseEvent(ObjectSign target, MouseEventType type)
    {
        if(type == MouseEventType.UP && canClick)
        {
            // Only a good click closes input. A bad click leaves canClick set, so the player can
            // keep trying other signs.
            if (target.isGood)
            {
                Debug.Log("Good click");
                sManager.Play(goodFXClip);
                canClick = false;

                canRelistenSound = false;



                // asked was already incremented by putQ, so the bar includes the question just
                // answered. For example, the third correct answer with toAsk 5 uses 3 of 5.
                bar.precentage = ScalingBar.calculatePrecentage(asked, toAsk);
                StartCoroutine(MovePandaHead());

                Instantiate(goodEffect, target.good.transform.position, Quaternion.identity).ParticleSystemDone += new ParticleSystemEvent.ParticlySystemDoneDelegate(goodEffectDone);
            }
            else
            {
                // Clicking the same wrong sign again plays nothing and costs no extra life.
                if(!badClicks.Contains(target))
                {
                    Instantiate(badffect, target.bad.transform.position, Quaternion.identity);
                    badClicks.Add(target);
                    Debug.Log("bad click!");
                    sManager.Play(badFXClip);
                    if (lifeHUD.decreaseLifes() == 0)
                    {
                        this.canClick = false;

                        Debug.Log("END GAME BAD");
                        die(0);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Steps the head 0.07 units right per iteration until it reaches or passes headTarget's x, so
    /// it can overshoot by under one step. The 0.001 s wait is shorter than a frame, so in practice
    /// this gives about one step per frame.
    /// </summary>
    IEnumerator MovePandaHead()
    {
        yield return new WaitForSeconds(0.1f);

        Vector3 headCPos = head.position;
        while (headCPos.x < headTarget.position.x)
        {
            headCPos.x += 0.07f;
            head.position = headCPos;
            yield return new WaitForSeconds(0.001f);
        }
    }

    void goodEffectDone(ParticleSystemEvent target)
    {
        // Because putQ counts a question when it is asked, with toAsk 5 the game ends after the
        // fifth correct click.
        if (asked < toAsk)
        {
            resetSigns(true);
            putQ();
        }
        else
        {
            this.canClick = false;

            // The signs are not hidden at the end of the game, so the last round stays visible.
            resetSigns(false);
            Debug.Log("end game good!");
            die(1);
        }
    }

    void resetSigns(bool hide = true)
    {
        // Stops showSigns if the signs are still coming in, and DOKill ends any running move or
        // scale tweens. Without this, a tween could move a sign after it has been hidden.
        StopCoroutine(currentRoutine);
        foreach (ObjectSign _sign in signs)
        {
            _sign.transform.DOKill();
            if(hide)
                _sign.transform.position = _sign.hiddentPosition;
        }
    }

    void putQ()
    {
        int _goodIndex = goodPositionRandom.getRandom();

        for (int i = 0; i < signs.Length; i++)
        {
            bool _good = i == _goodIndex;
            Randomizer _rndTarget = _good ? goodRandom : badRandom;

            ObjectSequence _target = _good ? signs[i].good : signs[i].bad;

            signs[i].isGood = _good;
            
            // When the rule reports no numbers left, it is Reset before drawing.
            if (!_rndTarget.randomRule.hasNumbersLeft())
                _rndTarget.randomRule.Reset();

            _target.setCurrentChildIndex(_rndTarget.getRandom());
        }

        Debug.Log("Good sign is:" + _goodIndex);

        badClicks = new List<ObjectSign>();

        currentRoutine = StartCoroutine(showSigns());

        // asked counts questions when they are posed, not when they are answered.
        asked++;
    }
    
    IEnumerator showSigns()
    {
        // With the default signTimeScale of 0.5, this gives 0.15 s to fall, 0.1 s to squash and
        // 0.2 s to bounce back.
        float fallSpeed = 0.3f * signTimeScale;
        float shrinkSpeed = 0.2f * signTimeScale;
        float growBounceSpeed = 0.4f * signTimeScale;

        for (int i = 0; i < signs.Length; i++)
        {
            ObjectSign sign = signs[i];
            
            sign.transform.DOMove(sign.visiblePosition, fallSpeed).SetEase(Ease.Linear);
            yield return new WaitForSeconds(fallSpeed);

            sign.transform.DOScaleY(0.8f, shrinkSpeed);
            yield return new WaitForSeconds(shrinkSpeed);

            // The bounce is not awaited, so the sign's voice clip starts while it is still
            // bouncing.
            sign.transform.DOScaleY(1f, growBounceSpeed).SetEase(Ease.OutBounce);


            int _signsrootIndex;
            int _signSubIndex;

            if (signs[i].isGood)
            {
                _signsrootIndex = 0;
                _signSubIndex = signs[i].good.CurrentChildIndex;
            }
            else
            {
                _signsrootIndex = 1;
                _signSubIndex = signs[i].bad.CurrentChildIndex;
            }

            reListenSound = sManager.Play(speechFXClip[_signsrootIndex][_signSubIndex]);
            yield return new WaitForSeconds(reListenSound.Length);
        }

        canClick = true;

        canRelistenSound = true;
    }
}

public class SignMouseEvent : GenericMouseEvent<ObjectSign> { }
