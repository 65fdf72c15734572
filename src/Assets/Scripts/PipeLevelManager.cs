/*
 * Drives a sequence of pipe puzzle rounds and sets up their sounds. Start registers the SFX clips,
 * sets layer volumes from saved settings, gives every word sequence a random child, and shows the
 * first round. Each round picks an end object and a start position, shows the matching word on the
 * start object, then replaces the previous level instance with a fresh copy wired to those
 * choices. When a level raises EndLevel, the next round starts until the end-object randomizer
 * runs out, and then die(1) ends the game.
 */
using EduUtils;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Interface.Data;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;
using Sequence = DG.Tweening.Sequence;


public class PipeLevelManager : MainGameScript
{
    public AudioClip goodFX;
    public AudioClip clickFX;
    public PipeGameLevel[] levels;
    public GameObject[] endObjects;
    public ObjectSequence[] words;
    public PipeElement[] endPointPipeElements;
    public Animator[] endPointFlowerAnimators;
    public Animator startWaterAnimator;
    public Animator[] endWaterAnimators;
    public ObjectSequence startObjectSequence;
    public Transform startObjectTransform;
    public PipeElement startObjectPipeElement;
    public Transform[] startObjectPositions;
    public int currentLevel;

    private Randomizer rndEndObject;
    private Randomizer rndWord;
    private Randomizer rndStartObjectPosition;
    private int currentEndObjectIndex;
    private PipeGameLevel currentPipeGame;
    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip clickFXClip;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");
        sManager.getLayerByName("BACKGROUND").Volume = SaveDataManager.getInstance().backgroundVolume;
        sManager.getLayerByName("SFX").Volume = SaveDataManager.getInstance().sfxVolume;
        sManager.getLayerByName("VOICE").Volume = SaveDataManager.getInstance().voiceVolume;

        rndEndObject = new Randomizer(endObjects, false);
        rndWord = new Randomizer(words[0].children, true);
        rndStartObjectPosition = new Randomizer(startObjectPositions, true);
        foreach (ObjectSequence word in words)
        {
            // The same rndWord draws a child index for each word sequence, and showLevel later
            // copies the chosen word's index to the start object.
            word.setCurrentChildIndex(rndWord.getRandom(false));
        }

        showLevel();
    }


    void showLevel()
    {
        currentEndObjectIndex = rndEndObject.getRandom(false);
        // The start object shows the same child as the word of the chosen end object.
        startObjectSequence.setCurrentChildIndex(words[currentEndObjectIndex].CurrentChildIndex);
        int startObjectPosIdx = rndStartObjectPosition.getRandom(false);
        startObjectTransform.position = startObjectPositions[startObjectPosIdx].position;

        if (currentPipeGame != null)
        {
            Destroy(currentPipeGame.gameObject);
            currentPipeGame = null;
        }

        // this is level object
        currentPipeGame = Instantiate(levels[currentLevel], Vector3.zero, Quaternion.identity);
        // Fields are assigned after Instantiate. This works because Unity calls the level's Start
        // later, before its first update, and that Start reads firstPipeIndex and lastPipeIndex.
        currentPipeGame.gameObject.SetActive(true);
        currentPipeGame.DoSound += DoSound;
        currentPipeGame.EndLevel += levelEndGood;
        // Endpoints are crossed: the level's startPoint is the chosen end object's element and its
        // endPoint is the start object's, so the traced route begins at the end object.
        currentPipeGame.startPoint = endPointPipeElements[currentEndObjectIndex];
        currentPipeGame.endPoint = startObjectPipeElement;
        currentPipeGame.firstPipeIndex = currentEndObjectIndex;
        currentPipeGame.lastPipeIndex = startObjectPosIdx;
        currentPipeGame.flowerAnimator = endPointFlowerAnimators[currentEndObjectIndex];
        currentPipeGame.startWaterFlowAnimator = startWaterAnimator;
        currentPipeGame.endWaterFlowAnimator = endWaterAnimators[currentEndObjectIndex];
    }


    void levelEndGood()
    {
        Debug.Log("Level good");

        // There is one round per end object: another round starts while the end-object randomizer
        // still has unused indices.
        if (rndEndObject.randomRule.hasNumbersLeft())
        {
            showLevel();
        }
        else
        {
            Debug.Log("END GAME GOOD!");
            die(1);
        }
    }

    void EndGameBad()
    {
        Debug.Log("END GAME BAD!");
        die(0);
    }


    void DoSound(int soundType)
    {
        // PipeGameLevel sends 1 on completion, and any other value plays the click sound.
        if (soundType == 1)
        {
            sManager.Play(goodFXClip);
        }
        else
        {
            sManager.Play(clickFXClip);
        }
    }
}
