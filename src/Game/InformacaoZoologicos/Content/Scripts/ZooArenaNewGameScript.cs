/*
 * Runs one round-based card comparison game: a card is lowered into view, a spoken prompt names
 * one of its numeric attributes, and the player must click a bottom card whose value for that
 * attribute beats it. CheckInformation starts each round: it chooses the attribute and a
 * guaranteed winning slot, then deals cards through DoStart. ClickedCard judges the click and
 * animates the result with DOTween. A higher value ends the round and schedules the next one, an
 * equal value only marks the card, and a lower value costs a life. The shared flags canClick and
 * canInvoke gate input and new rounds, and Asked counts rounds against toAsk.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//import library Dotween
using DG.Tweening;
using EduUtils.Interface;
using EduUtils.Sound;

public class ZooArenaNewGameScript : MainGameScript {
    //hud
    public EduUtils.GameUtil.LifeHUD lifes;

    //sound
    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip clickFX;
    /// <summary>
    /// One voice clip per attribute, indexed by indexRnd (0 to 3), so at least four entries are
    /// needed.
    /// </summary>
    public AudioClip[] speechFX;
    public AudioClip equalFXsound;
    public GameObject relistenButton;

    //cards sequence
    public EduUtils.Visual.ObjectSequence topCardSequence;
    /// <summary>
    /// Parallel to bottomCardSequence: the same targetIndex picks the clicked collider sequence and
    /// its matching bottom card.
    /// </summary>
    public EduUtils.Visual.ObjectSequence[] cardsColliders;
    public EduUtils.Visual.ObjectSequence[] bottomCardSequence;


    //local to selected card
    public Transform SelectedCardPositionGO;

    //particles
    public EduUtils.Visual.ParticleSystemCleaner goodFx;
    public EduUtils.Visual.ParticleSystemCleaner badFx;
    public EduUtils.Visual.ParticleSystemCleaner equalFX;

    //Tweens
    public GameObject Hand;
    public GameObject bottomCards;

    //randomizer
    EduUtils.GameUtil.Randomizer topCardChildIndex;
    EduUtils.GameUtil.Randomizer bottomCardChildIndex;
    EduUtils.GameUtil.Randomizer goodCardChildIndex;

    //*-----------*Contadores e Variáveis*--------------*

    //onCamera card
    [HideInInspector]
    public ZooInformation index;

    //inCamera/bottom card
    [HideInInspector]
    public ZooInformation index_2;
    /// <summary>
    /// Slot in bottomCardSequence that CheckInformation forces to hold a winning card;
    /// Random.Range(0, 5) gives 0 to 4, so at least five slots are expected.
    /// </summary>
    int GoodPosition;
    /// <summary>
    /// Attribute index asked this round; it selects the zooInformation entry, the speech clip and
    /// the child of each card that highlights that attribute.
    /// </summary>
    [HideInInspector]
    public int indexRnd;
    
    Transform selectorVizible;
    Transform goodCardSelectorVizible;

	/// <summary>
	/// Child indexes already dealt to non-winning slots, so the same cards are not repeated across
	/// deals; cleared after a correct answer or once it holds ten or more.
	/// </summary>
	List<int> usedIndex = new List<int>();

    //Bools
    private bool canClick = true;
    /// <summary>
    /// Cleared when the game ends, so a CheckInformation call still pending from Invoke does
    /// nothing.
    /// </summary>
    private bool canInvoke = true;

    //to ask
    public int toAsk = 3;

    Vector3 topCardInitialPosition;
    Vector3 bottomCardInitialPosition;
    Vector3 bottomCardOnCamPosition;
    Vector3 handInitialPosition;

    /// <summary>
    /// Incremented at the start of each round, so after a correct answer it holds the number of the
    /// round just won.
    /// </summary>
    [ReadOnly]
    public int Asked = 0;
    Vector3 handOnCamPosition;

    Transform selectorCard;
    Transform bottomSelectedCard;
    Transform infoDeactivated;
    int bottomChildIndex;

    SoundManager sManager;
    SoundClip goodFXClip;
    SoundClip badFXClip;
    SoundClip clickFXClip;
    SoundClip[] speechFXClip;
    SoundClip equalFXClip;
    AudibleSound reListenSound;


    void Start() {

        //sounds
        SoundManager.reset();
        // SoundManager.reset runs before the clips are registered on the SFX and VOICE layers that
        // the later Play calls use.
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");
        equalFXClip = sManager.addSound(equalFXsound, "SFX");

        speechFXClip = new SoundClip[speechFX.Length];
        for (int i = 0; i < speechFX.Length; i++) {
            speechFXClip[i] = sManager.addSound(speechFX[i], "VOICE");
        }

        //lendo as configurações de audio salvas
        sManager.getLayerByName("BACKGROUND").Volume = EduUtils.Interface.Data.SaveDataManager.getInstance().backgroundVolume;
        sManager.getLayerByName("SFX").Volume = EduUtils.Interface.Data.SaveDataManager.getInstance().sfxVolume;
        sManager.getLayerByName("VOICE").Volume = EduUtils.Interface.Data.SaveDataManager.getInstance().voiceVolume;
        
        //mouse events
        this.relistenButton.GetOrAddComponent<EduUtils.Events.MouseEventSystem>().MouseEvent += this.RelistenButtonClicked;

        foreach (var cardCollider in cardsColliders) {
            cardCollider.gameObject.GetOrAddComponent<EduUtils.Events.SequenceMouseEvent>().MouseEvent += ClickedCard;
        }

        handInitialPosition = new Vector3(Hand.transform.position.x, Hand.transform.position.y);
        // The hand rests 5.3 units above its lowered position, and the bottom cards rest 5 units
        // below their shown position; z is dropped to 0 in both.
        handOnCamPosition = new Vector3(Hand.transform.position.x, Hand.transform.position.y - 5.3f);

        topCardInitialPosition = new Vector3(topCardSequence.transform.position.x, topCardSequence.transform.position.y);
        bottomCardInitialPosition = new Vector3(bottomCards.transform.position.x, bottomCards.transform.position.y);
        bottomCardOnCamPosition = new Vector3(bottomCards.transform.position.x, bottomCards.transform.position.y + 5f);
        // Starts the first round only after the rest positions have been captured, because its
        // tweens move away from them.
        CheckInformation();
    }

    /// <summary>
    /// Replays the current prompt unless it is still playing, and plays it fresh if no prompt sound
    /// exists yet.
    /// </summary>
    private void RelistenButtonClicked(GameObject target, EduUtils.Events.MouseEventType type) {

        if(type == EduUtils.Events.MouseEventType.MouseDown && canClick)
        {
            if(reListenSound != null)
            {
                if (!reListenSound.isPlaying) {
                    reListenSound.Play();
                }
            }
            else {
                reListenSound = sManager.Play(speechFXClip[indexRnd]);
            }
        }
    }

    private void ClickedCard(EduUtils.Visual.ObjectSequence target, EduUtils.Events.MouseEventType type)
    {
        if(type == EduUtils.Events.MouseEventType.MouseDown && canClick)
        {
            sManager.Play(clickFXClip);

            // Finds which collider sequence raised the event, so the same index can address the
            // parallel bottomCardSequence.
            int targetIndex = System.Array.IndexOf(this.cardsColliders, target);

            // Input stays locked until the result animation has finished.
            canClick = false;
            index_2 = cardsColliders[targetIndex].CurrentChild.GetComponent<ZooInformation>();
            Transform infoActivated = bottomCardSequence[targetIndex].CurrentChild.transform.GetChild(5);

            // The collider stays off after an equal or wrong answer, so a card cannot be picked
            // twice in a round; only a correct answer turns every collider back on.
            cardsColliders[targetIndex].GetComponent<BoxCollider2D>().enabled = false;

            bottomSelectedCard = bottomCardSequence[targetIndex].CurrentChild.transform.GetChild(indexRnd);
            bottomSelectedCard.GetComponent<SpriteRenderer>().sortingOrder = 12;

            Vector3 selectedCardInitialPosition = new Vector3(cardsColliders[targetIndex].transform.position.x, cardsColliders[targetIndex].transform.position.y);

            // Element 0 is child 5's own renderer, which is set separately below, so the loop
            // starts at 1; elements 1 and 2 are drawn above the rest.
            SpriteRenderer[] infoChildLayer = bottomCardSequence[targetIndex].CurrentChild.transform.GetChild(5).transform.GetComponentsInChildren<SpriteRenderer>();
            for (int j = 1; j < infoChildLayer.Length; j++)
            {
                if (j == 1 || j == 2)
                {
                    infoChildLayer[j].sortingOrder = 11;
                }
                else
                {
                    infoChildLayer[j].sortingOrder = 10;
                }
            }

            Transform selectedCardLayer = bottomCardSequence[targetIndex].CurrentChild.transform.GetChild(5);
            Transform selectedCardLayer_2 = bottomCardSequence[targetIndex].CurrentChild.transform.GetChild(6);
            Transform selectedCardLayer_3 = bottomCardSequence[targetIndex].CurrentChild.transform.GetChild(7);
            // Temporarily raises the card's layers (6 to 12) so it draws over the others while it
            // is shown at SelectedCardPositionGO; each branch later restores them to 0 to 5.
            selectedCardLayer.GetComponent<SpriteRenderer>().sortingOrder = 8;
            selectedCardLayer_2.GetComponent<SpriteRenderer>().sortingOrder = 6;
            selectedCardLayer_3.GetComponent<SpriteRenderer>().sortingOrder = 7;

            cardsColliders[targetIndex].transform.DOScale(1.1f, 1).SetEase(Ease.OutBounce);
            // The card grows, then after 0.5 s slides for 1 s to the display spot; the verdict
            // runs only when it arrives.
            cardsColliders[targetIndex].transform.DOMove(SelectedCardPositionGO.position, 1, false).SetEase(Ease.Linear).SetDelay(0.5f).OnComplete(delegate()
            {
                //mostra a totumcarta selecionada
                bottomSelectedCard.gameObject.SetActive(true);
                infoActivated.gameObject.SetActive(true);

                cardsColliders[targetIndex].transform.DOMove(selectedCardInitialPosition, 1, false).SetEase(Ease.Linear).SetDelay(2);

                // Strictly greater wins, equal is neutral, and lower loses a life. Example: with
                // indexRnd 2, top value 3 and clicked value 4, the round is won.
                if (index_2.zooInformation[indexRnd] > index.zooInformation[indexRnd])
                {
                    Debug.Log("Good Click");
                    sManager.Play(goodFXClip);

                    //instancia as particulas
                    usedIndex.Clear();
                    Instantiate(goodFx, target.transform.position, Quaternion.identity);

                    //volta a hand para cima
                    Hand.transform.DOMove(handOnCamPosition, 1, false).SetEase(Ease.Linear).SetDelay(1).OnComplete(delegate ()
                    {
                        // The hand comes back down, hides the attribute highlight and picks the
                        // top card up by reparenting it before rising again.
                        selectorCard.gameObject.SetActive(false);
                        topCardSequence.transform.parent = Hand.transform;
                        Hand.transform.DOMove(handInitialPosition, 1, false).SetEase(Ease.Linear);
                    });

                    topCardSequence.transform.DOMove(topCardInitialPosition, 1, false).SetEase(Ease.Linear).SetDelay(2).OnComplete(delegate ()
                    {
                        selectedCardLayer.GetComponent<SpriteRenderer>().sortingOrder = 2;
                        selectedCardLayer_2.GetComponent<SpriteRenderer>().sortingOrder = 0;
                        selectedCardLayer_3.GetComponent<SpriteRenderer>().sortingOrder = 1;

                        for (int j = 1; j < infoChildLayer.Length; j++)
                        {
                            if (j == 1 || j == 2)
                            {
                                infoChildLayer[j].sortingOrder = 4;
                            }
                            else
                            {
                                infoChildLayer[j].sortingOrder = 3;
                            }
                        }
                        bottomSelectedCard.GetComponent<SpriteRenderer>().sortingOrder = 5;
                        bottomSelectedCard.gameObject.SetActive(false);
                        cardsColliders[targetIndex].transform.DOScale(1, 1).SetEase(Ease.OutBounce);

                    });

                    //cartas para baixo e fora
                    bottomCards.transform.DOMove(bottomCardInitialPosition, 1, false).SetEase(Ease.Linear).SetDelay(4).OnComplete(delegate ()
                    {
                        // Runs 5 s after the verdict, when the bottom cards are back off screen.
                        canClick = true;

                        for(int k = 0; k < cardsColliders.Length; k++)
                        {
                            cardsColliders[k].GetComponent<BoxCollider2D>().enabled = true;
                            cardsColliders[k].transform.DOScale(1, 0).SetEase(Ease.Linear);
                        }

                        // Example with toAsk 3: in round three Asked is 3, so the game ends here.
                        // This happens about 5 s after the verdict, before the 6 s Invoke below
                        // fires, so that Invoke finds canInvoke false.
                        if (Asked >= toAsk)
                        {
                            StartCoroutine(OnFinishGame());
                        }
                    });

                    // Next round begins 6 s after the verdict, after the 5 s card animations
                    // above.
                    Invoke("CheckInformation", 6);

                }
                else if (index_2.zooInformation[indexRnd] == index.zooInformation[indexRnd])
                {
                    // Equal value only plays feedback; the card returns shrunk to 0.8, the round
                    // continues and no life is lost.
                    Debug.Log("Combination equal");
                    sManager.Play(equalFXClip);

                    //particulas igual
                    Instantiate(equalFX, target.transform.position, Quaternion.identity);


                    cardsColliders[targetIndex].transform.DOMove(selectedCardInitialPosition, 1, false).SetEase(Ease.Linear).SetDelay(2).OnComplete(delegate()
                    {
                        selectedCardLayer.GetComponent<SpriteRenderer>().sortingOrder = 2;
                        selectedCardLayer_2.GetComponent<SpriteRenderer>().sortingOrder = 0;
                        selectedCardLayer_3.GetComponent<SpriteRenderer>().sortingOrder = 1;

                        for (int j = 1; j < infoChildLayer.Length; j++)
                        {
                            if (j == 1 || j == 2)
                            {
                                infoChildLayer[j].sortingOrder = 4;
                            }
                            else
                            {
                                infoChildLayer[j].sortingOrder = 3;
                            }
                        }

                        cardsColliders[targetIndex].transform.DOScale(0.8f, 1).SetEase(Ease.OutBounce);
                        bottomSelectedCard.gameObject.SetActive(false);

                        canClick = true;
                    });
                }
                else
                {
                    Debug.Log("Bad Click");
                    sManager.Play(badFXClip);
                    // At zero lives the game ends at once; return skips the particles and the
                    // card's return animation.
                    if (lifes.decreaseLifes() == 0)
                    {
                        canClick = false;
                        canInvoke = false;
                        die(0);
                        return;
                    }

                    //instancia as particulas
                    Instantiate(badFx, target.transform.position, Quaternion.identity);

                    // The card returns shrunk to 0.8 and stays disabled until the round is won.
                    cardsColliders[targetIndex].transform.DOMove(selectedCardInitialPosition, 1, false).SetEase(Ease.Linear).SetDelay(2).OnComplete(delegate()
                    {
                        selectedCardLayer.GetComponent<SpriteRenderer>().sortingOrder = 2;
                        selectedCardLayer_2.GetComponent<SpriteRenderer>().sortingOrder = 0;
                        selectedCardLayer_3.GetComponent<SpriteRenderer>().sortingOrder = 1;

                        for (int j = 1; j < infoChildLayer.Length; j++)
                        {
                            if (j == 1 || j == 2)
                            {
                                infoChildLayer[j].sortingOrder = 4;
                            }
                            else
                            {
                                infoChildLayer[j].sortingOrder = 3;
                            }
                        }

                        cardsColliders[targetIndex].transform.DOScale(0.8f, 1).SetEase(Ease.OutBounce);
                        bottomSelectedCard.gameObject.SetActive(false);
                        canClick = true;
                    });

                    
                }
                
            });
        }
    }

    /// <summary>
    /// Does nothing once canInvoke is false. Otherwise it starts a round: picks the attribute and
    /// winning slot, lowers the hand carrying the top card, raises the bottom cards, and redeals
    /// until the winning slot beats the top card.
    /// </summary>
    void CheckInformation()
    {
        if (canInvoke)
        {
            Asked++;
            indexRnd = Random.Range(0, 4);
            GoodPosition = Random.Range(0, 5);

            // Parenting makes the top card ride down with the hand; on arrival it is unparented so
            // it stays while the hand rises.
            topCardSequence.transform.parent = Hand.transform;

            Hand.transform.DOMove(handOnCamPosition, 1, false).SetEase(Ease.Linear).OnComplete(delegate ()
            {
                selectorCard.gameObject.SetActive(true);
                topCardSequence.transform.parent = null;
                Hand.transform.DOMove(handInitialPosition, 1, false).SetEase(Ease.Linear);
            });

            bottomCards.transform.DOMove(bottomCardOnCamPosition, 1, false).SetEase(Ease.OutExpo);

			//set of indexes
			do
			{
				// Repeats the whole deal while the winning slot's value is not strictly greater
				// than the top card's, so every round has at least one correct answer.
				DoStart();
				index = topCardSequence.CurrentChild.GetComponent<ZooInformation>();
				index_2 = bottomCardSequence[GoodPosition].CurrentChild.GetComponent<ZooInformation>();
			} while (index.zooInformation[indexRnd] >= index_2.zooInformation[indexRnd]);

            Debug.Log("Good index : " + GoodPosition);

            //ilumina o transform em que devo achar o indexRandom
            reListenSound = sManager.Play(speechFXClip[indexRnd]);

            // Clicks are re-enabled as soon as the deal is settled, without waiting for the
            // tweens.
            canClick = true;

            // Child indexRnd of the top card is the highlight for the asked attribute; it is
            // activated when the hand reaches the lowered position.
            selectorCard = topCardSequence.CurrentChild.transform.GetChild(indexRnd);

            // Hides the info panel (child 5) on every bottom card; ClickedCard shows it only for
            // the clicked card.
            for (int i = 0; i < bottomCardSequence.Length; i++)
            {
                infoDeactivated = bottomCardSequence[i].CurrentChild.transform.GetChild(5);
                infoDeactivated.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Deals one set of cards: the top card, then the winning slot with a different child index,
    /// then each other slot avoiding both of those and anything in usedIndex.
    /// </summary>
    void DoStart() {
        int indexBlue = 0;
        int indexGreen = 0;

        topCardChildIndex = new EduUtils.GameUtil.Randomizer(0, 19, true);
        indexBlue = topCardChildIndex.getRandom(false);

        topCardSequence.setCurrentChildIndex(indexBlue);

        // indexGreen is redrawn until it differs from indexBlue, so the winning slot never shows
        // the same child index as the top card.
        goodCardChildIndex = new EduUtils.GameUtil.Randomizer(bottomCardSequence[GoodPosition].children, true);
        do
        {
            indexGreen = goodCardChildIndex.getRandom(false);
        } while (indexGreen == indexBlue);

        bottomCardSequence[GoodPosition].setCurrentChildIndex(indexGreen);

        for (int i = 0; i < bottomCardSequence.Length; i++)
        {
            if (i != GoodPosition)
            {
                bottomCardChildIndex = new EduUtils.GameUtil.Randomizer(bottomCardSequence[i].children, true);
                do
                {
                    bottomChildIndex = bottomCardChildIndex.getRandom(false);
                } while (usedIndex.Contains(bottomChildIndex) || bottomChildIndex == indexBlue || bottomChildIndex == indexGreen);
                              
                // The chosen index is recorded after each slot, so later slots in the same deal
                // avoid it too.
                bottomCardSequence[i].setCurrentChildIndex(bottomChildIndex);
                                
                usedIndex.Add(bottomChildIndex);

            }
        }

        // Each call adds one entry per non-winning slot; with four such slots the list reaches 12
        // after three deals and is cleared.
        if (usedIndex.Count >= 10)
        {
            usedIndex.Clear();
        }
    }

    IEnumerator OnFinishGame()
    {
        // Waiting zero seconds defers the end by one frame, after the tween callback that started
        // this coroutine has returned.
        yield return new WaitForSeconds(0);

        this.canClick = false;
        this.canInvoke = false;
        Debug.Log("END GAME GOOD");
        die(1);
    }
}
