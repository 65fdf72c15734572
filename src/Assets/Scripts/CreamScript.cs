/*
 * Shows one jar per instance and turns mouse-down presses on that jar, or on its matching listen
 * button, into JarClicked and ListenClicked events that pass the instance. Start draws an index
 * from a shared randomizer and applies it to both jars and listenButtons, so the jar and its
 * button stay paired.
 */
using UnityEngine;
using EduUtils.GameUtil;
using EduUtils.GameUtil.RandomizerRules;
using EduUtils.Events;
using EduUtils.Visual;

public class CreamScript : MonoBehaviour
{
    public ObjectSequence jars;
    public ObjectSequence creems;
    public ObjectSequence listenButtons;
    /// <summary>
    /// Static, so it is built once, from the jars of whichever instance starts first, and every
    /// later instance draws from it.
    /// </summary>
    private static Randomizer jarRandom;

    public event UnityEngine.Events.UnityAction<CreamScript> JarClicked;
    public event UnityEngine.Events.UnityAction<CreamScript> ListenClicked;

    // Use this for initialization
    void Start()
    {
        if (jarRandom == null)
        {
            jarRandom = Randomizer.CreateRandomizer<SemiRandom>(jars.children, false);
        }
        int index = jarRandom.getRandom();
        jars.setCurrentChildIndex(index);
        listenButtons.setCurrentChildIndex(index);
        listenButtons.CurrentChild.AddComponent<MouseEventSystem>().MouseEvent += doListenClick;

        jars.CurrentChild.AddComponent<MouseEventSystem>().MouseEvent += doJarClick;
    }
    private void doJarClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown)
        {
            if (JarClicked != null)
            {
                JarClicked(this);
            }
        }
    }

    private void doListenClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown)
        {
            if (ListenClicked != null)
            {
             
                ListenClicked(this);
            }
        }
    }

}
