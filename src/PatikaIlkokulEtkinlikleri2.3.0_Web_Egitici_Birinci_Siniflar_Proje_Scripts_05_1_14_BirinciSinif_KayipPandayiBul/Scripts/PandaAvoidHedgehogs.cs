/*
 * Guides a panda along a row of arrows that must be clicked in order. Each click tweens the panda
 * onto that arrow, facing its direction of travel. Arrows named "checkpoint" save the panda's
 * position and next index and raise a question panel, with the arrow colliders off until the
 * correct picture is picked. Touching a "hedgehog" trigger costs a life, and after an explosion
 * the panda returns to the last checkpoint. Passing the last arrow ends with a positive result,
 * and losing every life ends with a negative one. canClick and isQuestionPanelUp together gate all
 * input.
 */
using System;
using EduUtils.Data;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Interface.Data;
using EduUtils.Sound;
using EduUtils.Visual;
using DG.Tweening;
using UnityEngine;

public class PandaAvoidHedgehogs : MainGameScript
{
    public float pandaMoveSpeed = 0.5f;
    public LifeHUD lifeHUD;

    public AudioClip goodFX, badFX, clickFX;
    public ParticleSystemCleaner goodEffectPrefab, badEffectPrefab, explodeEffectPrefab;

    public GameObject panda;
    public Animator pandaAnimator;
    public Transform pandaTransform;
    public CircleCollider2D pandaCollider;

    public GameObject[] arrows;
    public BoxCollider2D[] arrowColliders;

    public ObjectSequence questionPanel;
    public MultiDimensionalGameObjectArray[] questionPanelSchemes;
    public MultiDimensionalGameObjectArray[] questionPictures;

    public bool canClick = false, isQuestionPanelUp = false;
    /// <summary>
    /// Index in arrows of the next arrow the panda must reach. PandaMoveDone advances it, and
    /// ExplodeEffectDone resets it to the checkpoint index.
    /// </summary>
    private int arrowToClickIndex;
    /// <summary>
    /// Restore point after a hedgehog hit. Start sets it to the panda's starting position and index
    /// 0.
    /// </summary>
    private Vector3 pandaLastCheckPointPosition; private int pandaLastCheckPointIndex;
    /// <summary>
    /// questionSchemeIndex is 0 or 1 and selects which picture slot of the shown panel is the
    /// correct answer.
    /// </summary>
    private Randomizer rndQuestion; private int questionPanelIndex, questionSchemeIndex;
    /// <summary>
    /// Wrong pictures already clicked. They are ignored afterwards, so one picture cannot cost two
    /// lives.
    /// </summary>
    private System.Collections.Generic.List<GameObject> alreadyClicked;

    private SoundManager sManager;
    private SoundClip goodFXClip, badFXClip, clickFXClip;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");
        sManager.getLayerByName("BACKGROUND").Volume = SaveDataManager.getInstance().backgroundVolume;
        sManager.getLayerByName("SFX").Volume = SaveDataManager.getInstance().sfxVolume;
        sManager.getLayerByName("VOICE").Volume = SaveDataManager.getInstance().voiceVolume;


        foreach (GameObject go in arrows)
        {
            go.GetOrAddComponent<MouseEventSystem>().MouseEvent += ArrowClicked;
        }
        for (int i = 0; i < questionPictures.Length; i++)
        {
            for (int j = 0; j < questionPictures[i].elements.Length; j++)
            {
                questionPictures[i][j].GetOrAddComponent<MouseEventSystem>().MouseEvent += QuestionPictureClicked;
            }
        }
        panda.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += PandaTriggerEntered;
        pandaLastCheckPointPosition = pandaTransform.position;
        pandaLastCheckPointIndex = arrowToClickIndex;
        rndQuestion = new Randomizer(questionPanel.children, true);
        putQ();
    }


    private void QuestionPictureClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.LeftClick && canClick
            && isQuestionPanelUp && !alreadyClicked.Contains(target))
        {
            // Correct when the clicked picture's position in the panel's elements equals the
            // chosen scheme index.
            if (Array.IndexOf(questionPictures[questionPanelIndex].elements, target) == questionSchemeIndex)
            {
                canClick = false;
                Debug.Log("GOOD CLICK");
                sManager.Play(goodFXClip);
                // The panel closes only when the effect finishes (GoodEffectDone), and input stays
                // off until then.
                Instantiate(goodEffectPrefab, target.transform.GetChild(0).position, Quaternion.identity).ParticleSystemDone += GoodEffectDone;
            }
            else
            {
                Debug.Log("BAD CLICK");
                sManager.Play(badFXClip);
                Instantiate(badEffectPrefab, target.transform.GetChild(0).position, Quaternion.identity);
                alreadyClicked.Add(target);
                if (lifeHUD.decreaseLifes() == 0)
                {
                    canClick = false;
                    Debug.Log("END GAME BAD");
                    die(GameEndType.Negative);
                }
            }
        }
    }


    private void GoodEffectDone(ParticleSystemEvent target)
    {
        // Hides the answered scheme and the panel, then turns the arrow colliders back on so the
        // path can continue.
        questionPanelSchemes[questionPanelIndex][questionSchemeIndex].SetActive(false);
        questionPanel.gameObject.SetActive(false);
        foreach (BoxCollider2D bc2d in arrowColliders)
            bc2d.enabled = true;
        isQuestionPanelUp = false;
        canClick = true;
    }


    private void PandaTriggerEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        if(!other.name.Contains("hedgehog"))
            return;
        canClick = false;
        // Killing the move tween without completing it keeps its OnComplete from running. The
        // arrow index therefore does not advance.
        pandaTransform.DOKill();
        pandaAnimator.Play("pandaidle", 0);
        panda.SetActive(false);
        sManager.Play(badFXClip);
        if (lifeHUD.decreaseLifes() == 0)
        {
            canClick = false;
            Debug.Log("END GAME BAD");
            die(GameEndType.Negative);
        }
        else
            Instantiate(explodeEffectPrefab, pandaTransform.position, Quaternion.identity).ParticleSystemDone += ExplodeEffectDone;
    }


    private void ExplodeEffectDone(ParticleSystemEvent target)
    {
        pandaTransform.position = pandaLastCheckPointPosition;
        arrowToClickIndex = pandaLastCheckPointIndex;
        alreadyClicked = new System.Collections.Generic.List<GameObject>();
        panda.SetActive(true);
        canClick = true;
    }


    private void ArrowClicked(GameObject target, MouseEventType type)
    {
        if (type != MouseEventType.LeftClick || !canClick || isQuestionPanelUp) {
            return;
        }
        var arrowIndex = Array.IndexOf(this.arrows, target);
        // Arrows already passed are ignored. Arrows ahead of the current one fall through too,
        // since only an exact match moves the panda.
        if (arrowIndex < arrowToClickIndex) {
            return;
        }
        if (arrowIndex == arrowToClickIndex) {
            canClick = false;
            sManager.Play(clickFXClip);
            // Rotation follows the target's position, with a 0.1 tolerance. If the x values match
            // within 0.1, the panda turns 180 when the target is above it and 0 otherwise. A
            // target to the right gives 90, and one to the left gives -90.
            if (pandaTransform.position.x >= target.transform.position.x - 0.1f
                && pandaTransform.position.x <= target.transform.position.x + 0.1f) {
                if (pandaTransform.position.y < target.transform.position.y - 0.1f) {
                    pandaTransform.localEulerAngles = new Vector3(0, 0, 180);
                } else {
                    pandaTransform.localEulerAngles = Vector3.zero;
                }
            } else if (pandaTransform.position.x < target.transform.position.x - 0.1f) {
                pandaTransform.localEulerAngles = new Vector3(0, 0, 90);
            } else if (pandaTransform.position.x > target.transform.position.x + 0.1f) {
                pandaTransform.localEulerAngles = new Vector3(0, 0, -90);
            }
            pandaAnimator.Play("pandawalk", 0);
            // pandaMoveSpeed is passed as the tween duration in seconds, so larger values move the
            // panda more slowly.
            pandaTransform.DOMove(target.transform.position, pandaMoveSpeed).SetEase(Ease.InOutQuad).OnComplete(() => {
                PandaMoveDone(target.transform);
            });
        }
    }


    private void PandaMoveDone(Transform targetTransform)
    {
        pandaAnimator.Play("pandaidle", 0);
        arrowToClickIndex++;
        canClick = true;

        // The saved index is the one already advanced, so a restart resumes with the arrow after
        // the checkpoint.
        if (targetTransform.name.Contains("checkpoint"))
        {
            foreach (BoxCollider2D bc2d in arrowColliders)
                bc2d.enabled = false;
            pandaLastCheckPointPosition = targetTransform.position;
            pandaLastCheckPointIndex = arrowToClickIndex;
            isQuestionPanelUp = true;

            questionPanelIndex = rndQuestion.getRandom(false);
            questionPanel.setCurrentChildIndex(questionPanelIndex);
            // Each scheme has an even chance of being the correct slot.
            questionSchemeIndex = UnityEngine.Random.value < 0.5f ? 0 : 1;
            questionPanelSchemes[questionPanelIndex][questionSchemeIndex].SetActive(true);
            questionPanel.gameObject.SetActive(true);
        }
        // Once every arrow is reached, input stops and the game ends when the effect completes.
        if(arrowToClickIndex >= arrows.Length)
        {
            canClick = false;
            Instantiate(goodEffectPrefab, pandaTransform.position, Quaternion.identity).ParticleSystemDone += EndGame;
        }
    }


    private void EndGame(ParticleSystemEvent target)
    {
        canClick = false;
        Debug.Log("END GAME GOOD");
        die(GameEndType.Positive);
    }


    private void putQ()
    {
        // Clears the wrong-click list and enables input. Start calls this once.
        alreadyClicked = new System.Collections.Generic.List<GameObject>();
        
        canClick = true;
    }
}
