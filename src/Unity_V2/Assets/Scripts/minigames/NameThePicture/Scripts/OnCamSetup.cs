/*
 * Respawns the drone. Update notices that the drone has been deactivated and starts Revive once.
 * Revive waits two seconds, moves the camera to the respawn position, puts the drone back at its
 * starting height, reactivates it, and turns DroneMovement's scrolling and boost key back on. The
 * first trigger entry into a checkpoint by an object named DRONE moves the respawn camera position
 * there at z -10 and unsubscribes that checkpoint.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using EduUtils.Interface;
using EduUtils.Events;

public class OnCamSetup : MainGameScript
{
    public GameObject dron;
    public GameObject Cam;
    public GameObject[] checkPointPositions;
    public DroneMovement move;
    Vector3 initialCamPosition;
    Vector3 dronInitialPosition;
    /// <summary>
    /// Set while Revive runs so that Update starts only one coroutine.
    /// </summary>
    bool isReviving;

    // Start is called before the first frame update
    void Start()
    {
        initialCamPosition = Cam.transform.position;
        dronInitialPosition = dron.transform.position;
        foreach (var w in checkPointPositions)
            w.gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += checkPointEnter;
    }

    private void checkPointEnter(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.name != "DRONE")
            return;

        eventTarget.TriggerEntered -= checkPointEnter;

        initialCamPosition = new Vector3(eventTarget.transform.position.x, eventTarget.transform.position.y, -10);
        Debug.Log("Enter in checkpoint");
    }

    // Update is called once per frame
    void Update()
    {
        if (dron.activeSelf == false && !isReviving)
        {
            isReviving = true;
            StartCoroutine(Revive());
        }
    }

    IEnumerator Revive()
    {
        yield return new WaitForSeconds(2);

       
            Cam.transform.position = initialCamPosition;

            //Spawn dron to initial position
            dron.transform.position = new Vector3(dron.transform.position.x, dronInitialPosition.y, 0);

            dron.SetActive(true);

        move.isMoving = true;
        move.keyPress = true;

        isReviving = false;
    }
}
