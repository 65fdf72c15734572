/*
 * Runs a letter-matching game in which each box shows either a big or a small letter. The player
 * clicks one box, drags a coloured line that follows the mouse, then clicks a second box to pair
 * them. putQ lays out the pairs and rerolls the whole layout until IsAnyLetterInBadPosition
 * accepts it, then enables clicking. LetterBoxClicked drives the selection state it shares with
 * Update (isRollShowing, lineRenderer and the selected indexes) and spends one roll per attempt.
 * It ends the game with die(1) when every pair is found or with die(0) when the rolls run out.
 */
using System.Collections.Generic;
using EduUtils.Common;
using UnityEngine;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Visual;
using EduUtils.Sound;
using EduUtils.Interface.Data;
using EduUtils.Events;

public class LettersConfig : MainGameScript
{
    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip clickFX;
    public ParticleSystemCleaner goodEffectPrefab;
    public ParticleSystemCleaner badEffectPrefab;

    /// <summary>
    /// A box's position in this array is the index used in letters, bigLetters, smallLetters and
    /// letterBoxHighlights.
    /// </summary>
    public GameObject[] letterBoxes;
    public GameObject[] letterBoxHighlights;

    /// <summary>
    /// Per box, child 0 shows the big form and child 1 the small form; the shown child is itself an
    /// ObjectSequence whose current index identifies the letter.
    /// </summary>
    public ObjectSequence[] letters;
    public ObjectSequence[] bigLetters;
    public ObjectSequence[] smallLetters;

    public Material lineRendererMaterial;

    /// <summary>
    /// colorIndex picks the visible roll and the matching entry in rollColors, so rollColors needs
    /// at least as many entries as rolls.
    /// </summary>
    public GameObject[] rolls;

    public bool canClick;

    public Color[] rollColors;

    private Randomizer rndBigLetter = new Randomizer(0, 7, false);

    private bool isRollShowing;
    private LineRenderer lineRenderer;
    private Vector3 mousePosition;
    /// <summary>
    /// -1 means no box is selected.
    /// </summary>
    private int selectedLetterIndex = -1;
    private int selectedLetterSequenceIndex = -1;
    /// <summary>
    /// Number of attempts made so far; reaching rolls.Length while pairs are still missing ends the
    /// game as lost.
    /// </summary>
    private int colorIndex = 0;
    private int score = 0;
    /// <summary>
    /// Counts layouts rejected by IsAnyLetterInBadPosition; it is used only for the log.
    /// </summary>
    private int resetEverythingCount = 0;

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip clickFXClip;

    private void Start()
    {
        // Registers the clips on the SFX layer and applies the saved volume settings to each
        // layer.
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");

        sManager.getLayerByName("BACKGROUND").Volume = SaveDataManager.getInstance().backgroundVolume;
        sManager.getLayerByName("SFX").Volume = SaveDataManager.getInstance().sfxVolume;
        sManager.getLayerByName("VOICE").Volume = SaveDataManager.getInstance().voiceVolume;

        // Every box reports its mouse events here; a box is unsubscribed once it belongs to a
        // found pair.
        foreach (var w in letterBoxes)
            w.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += LetterBoxClicked;

        // putQ sets canClick once it has accepted a layout.
        putQ();
    }

    private void LetterBoxClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DownEvent && canClick)
        {
            // Any click clears the highlight; a new highlight is shown only when a first box is
            // picked.
            foreach (var go in letterBoxHighlights)
            {
                if (go.activeSelf)
                    go.SetActive(false);
            }

            sManager.Play(clickFXClip);

            int letterIndex = System.Array.IndexOf(letterBoxes, target);

            // Clicking the selected box again cancels the attempt without spending a roll: the
            // roll hidden on the first click is shown again and the line is removed.
            if (letterIndex == selectedLetterIndex)
            {
                selectedLetterIndex = -1;
                selectedLetterSequenceIndex = -1;
                isRollShowing = false;
                rolls[colorIndex].SetActive(true);

                if (lineRenderer != null)
                    Destroy(lineRenderer);
                return;
            }

            // Letter identity of the clicked box; putQ gives both forms of a pair the same value,
            // so a pair is matched by this index alone.
            int letterSequenceIndex = letters[letterIndex].CurrentChild.GetComponent<ObjectSequence>().CurrentChildIndex;

            if (!isRollShowing)
            {
                letterBoxHighlights[letterIndex].SetActive(true);

                // The line lives on the first box with both ends starting there; Update then drags
                // end 1 to the mouse while isRollShowing is true.
                lineRenderer = target.AddComponent<LineRenderer>();
                lineRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                lineRenderer.receiveShadows = false;
                lineRenderer.SetPosition(0, target.transform.position);
                lineRenderer.SetPosition(1, target.transform.position);
                lineRenderer.startWidth = 0.2f;
                lineRenderer.endWidth = 0.2f;
                lineRenderer.material = lineRendererMaterial;
                lineRenderer.startColor = rollColors[colorIndex];
                lineRenderer.endColor = rollColors[colorIndex];
                // The current roll stays hidden while its line is drawn; a cancel or a miss shows
                // a roll again.
                rolls[colorIndex].SetActive(false);
                lineRenderer.sortingLayerName = "Foreground2";

                isRollShowing = true;

                selectedLetterIndex = letterIndex;
                selectedLetterSequenceIndex = letterSequenceIndex;
            }
            else
            {
                // Every second click spends a roll, whether it matches or not.
                colorIndex++;
                isRollShowing = false;

                //letter found!!!
                if (selectedLetterSequenceIndex == letterSequenceIndex)
                {
                    Debug.Log("GOOD CLICK");

                    sManager.Play(goodFXClip);

                    Instantiate(goodEffectPrefab, target.transform.position, Quaternion.identity);

                    score++;

                    // Both boxes of the pair stop receiving clicks and their letters fade to half
                    // alpha, and the line stays pinned between them.
                    letterBoxes[letterIndex].GetComponent<MouseEventSystem>().MouseEvent -= LetterBoxClicked;
                    var sprite = letters[letterIndex].CurrentChild.GetComponent<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>();
                    sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0.5f);

                    lineRenderer.SetPosition(1, target.transform.position);

                    letterBoxes[selectedLetterIndex].GetComponent<MouseEventSystem>().MouseEvent -= LetterBoxClicked;
                    var sprite2 = letters[selectedLetterIndex].CurrentChild.GetComponent<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>();
                    sprite2.color = new Color(sprite2.color.r, sprite2.color.g, sprite2.color.b, 0.5f);

                    // putQ places one pair per child of bigLetters[0], so that count is the number
                    // of pairs to find. The win check runs first, so finding the last pair with
                    // the last roll still wins.
                    if (score >= bigLetters[0].children.Length) //all letter found! GOOD END
                    {
                        canClick = false;
                        isRollShowing = false;

                        Debug.Log("END GAME GOOD");
                        die(1);
                        return;
                    }
                    else if (colorIndex >= rolls.Length)
                    {
                        canClick = false;
                        isRollShowing = false;

                        Debug.Log("END GAME BAD");
                        die(0);
                        return;
                    }

                    // Dropping the reference keeps this pair's line on screen; the next first
                    // click adds a new LineRenderer.
                    selectedLetterIndex = -1;
                    lineRenderer = null;
                }
                else
                {
                    Debug.Log("BAD CLICK");

                    sManager.Play(badFXClip);


                    Instantiate(badEffectPrefab, target.transform.position, Quaternion.identity);

                    selectedLetterIndex = -1;

                    // A miss removes the line; the roll just spent stays hidden, and the next roll
                    // is shown below unless none are left.
                    if (lineRenderer != null)
                        Destroy(lineRenderer);

                    if (colorIndex >= rolls.Length)
                    {
                        canClick = false;
                        isRollShowing = false;

                        if (lineRenderer != null)
                            Destroy(lineRenderer);

                        Debug.Log("END GAME BAD");
                        die(0);
                        return;
                    }

                    rolls[colorIndex].SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Places one big and one small letter per pair, each on an unused box, with both forms showing
    /// the same letter index from rndBigLetter. It repeats the whole layout until no letter has its
    /// partner among the next three boxes.
    /// </summary>
    private void putQ()
    {
        do
        {
            List<int> alreadyUsed = new List<int>();

            for (int i = 0; i < bigLetters[0].children.Length; i++)
            {
                int letterIndex;
                // Retries random boxes until one comes up that is not already used in this layout.
                while (true)
                {
                    letterIndex = Random.Range(0, letters.Length);
                    if (!alreadyUsed.Contains(letterIndex))
                        break;
                }

                //change big letter random
                if (!rndBigLetter.randomRule.hasNumbersLeft())
                    rndBigLetter.randomRule.Reset();

                // rndBigLetter is refilled just above when it has no numbers left, so each pair
                // can draw a letter.
                int newBigLetter = rndBigLetter.getRandom(false);

                letters[letterIndex].setCurrentChildIndex(0);
                bigLetters[letterIndex].setCurrentChildIndex(newBigLetter);

                alreadyUsed.Add(letterIndex);

                int smallLetterIndex;
                do
                {
                    smallLetterIndex = Random.Range(0, letters.Length);
                } while (alreadyUsed.Contains(smallLetterIndex));

                // Steps the small letter forward until it is at least 6 boxes from the big one and
                // unused. Example: with the big letter at 3 and the small one drawn at 7, 7 lies
                // inside 3-6..3+6, so it steps to 8 and then 9, taking 9 if it is free. Indexes
                // wrap from 15 to 0, and the distance test is linear, so a big letter at 14 and a
                // small one at 1 pass it.
                int iterationsCount = 0;
                while (smallLetterIndex > letterIndex - 6 && smallLetterIndex < letterIndex + 6 || alreadyUsed.Contains(smallLetterIndex))
                {
                    iterationsCount++;
                    // After 1000 steps indexes 0 to 15 have each been visited many times, so no
                    // free box is far enough away and the step loop gives up.
                    if (iterationsCount >= 1000)
                    {
                        break;
                    }

                    smallLetterIndex++;

                    if (smallLetterIndex > 15)
                    {
                        smallLetterIndex = 0;
                    }
                }

                //FIX DEADLOCK: I KNOW IT'S DIRTY, BUT IT WORKS.
                if (iterationsCount >= 1000)
                {
                    // Fallback: take the next unused box regardless of distance.
                    do
                    {
                        smallLetterIndex++;

                        if (smallLetterIndex > 15)
                        {
                            smallLetterIndex = 0;
                        }
                    } while (alreadyUsed.Contains(smallLetterIndex));
                }

                // Shows the small form and sets it to the same letter as its big partner.
                letters[smallLetterIndex].setCurrentChildIndex(1);
                smallLetters[smallLetterIndex].setCurrentChildIndex(newBigLetter);

                alreadyUsed.Add(smallLetterIndex);
            }
        } while (IsAnyLetterInBadPosition());


        if (resetEverythingCount > 0)
            Debug.Log("Reset everything count: " + resetEverythingCount);

        canClick = true;
    }

    /// <summary>
    /// Rejects a layout if any box's partner letter sits in one of the next three boxes, wrapping
    /// from the last box to 0. Example with 16 boxes: box 14 is checked against boxes 15, 0 and 1.
    /// A big letter is compared with the neighbours' small-letter sequences and a small letter with
    /// their big-letter sequences, whichever form each neighbour currently shows.
    /// </summary>
    private bool IsAnyLetterInBadPosition()
    {
        for (int i = 0; i < letters.Length; i++)
        {
            if (letters[i].CurrentChildIndex == 0)//big letter
            {
                int act = 0;
                int actI = i + 1;
                while (act < 3)
                {
                    if (actI >= letters.Length)
                        actI = 0;

                    if (smallLetters[actI].CurrentChildIndex == bigLetters[i].CurrentChildIndex)
                    {
                        // Each rejection is counted, and putQ then builds a fresh layout.
                        resetEverythingCount++;
                        return true;
                    }

                    act++;
                    actI++;
                }
            }
            else //small letter
            {
                int act = 0;
                int actI = i + 1;
                while (act < 3)
                {
                    if (actI >= letters.Length)
                        actI = 0;

                    if (bigLetters[actI].CurrentChildIndex == smallLetters[i].CurrentChildIndex)
                    {
                        resetEverythingCount++;
                        return true;
                    }

                    act++;
                    actI++;
                }
            }
        }

        return false;
    }

    private void Update()
    {
        // While a first box is selected, the free end of its line follows the mouse in world space
        // at z 0.
        if (isRollShowing)
        {
            if (lineRenderer == null)
                return;

            mousePosition = EDUCam.Instance.attachedCamera.ScreenToWorldPoint(Input.mousePosition);
            mousePosition.z = 0f;

            lineRenderer.SetPosition(1, mousePosition);
        }
    }
}
