/*
 * Caches the first child and tween of the sign's good item after the wait below, then each frame
 * while the sign's last drawn picture index is 1, makes that sprite opaque and stops its tween.
 */
using EduUtils.Visual;
using EduUtils.Events;
using DG.Tweening;
using EduUtils.Interface.Data;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ImageFX : MonoBehaviour
{
    public ObjectCombinationSign Sign;
    public ObjectSequence[] imageSequence;
    private Transform childComponent;

    private DOTweenAnimation TweenAnim;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(checkInformation());
    }

    // Update is called once per frame
    void Update()
    {
        if(Sign.getChildIndex==1)
        {
            childComponent.GetComponent<SpriteRenderer>().DOFade(1,0).SetEase(Ease.Linear);
            TweenAnim.DOKill();
        }
    }

    IEnumerator checkInformation()
    {
        // Gives the sign's Start time to pick goodChildIndex before it is read here.
        yield return new WaitForSeconds(.5f);
        Debug.Log(Sign.goodChildIndex);
        childComponent = imageSequence[Sign.goodChildIndex].transform.GetChild(0);
        TweenAnim = childComponent.GetComponent<DOTweenAnimation>();


    }

}
