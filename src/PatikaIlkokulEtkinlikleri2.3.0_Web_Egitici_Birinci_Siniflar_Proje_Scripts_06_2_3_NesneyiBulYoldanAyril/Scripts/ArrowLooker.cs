using UnityEngine;

public class ArrowLooker : MonoBehaviour {
    //use this for target mouse position
    Camera cam;
    //use for caching the transform
    Transform my;
    Coroutine sleepRoutine;
    public bool isRotating;

    void Awake()
    {
        cam = Camera.main;
        my = GetComponent<Transform>();
    }
    void Update()
    {
        //get the mouse position
        if(isRotating)
        return;
        // LookAtCoord clears isRotating before returning, so the early return above only applies
        // if other code leaves the flag set.
        if (Input.GetMouseButtonDown(0))
        {
        isRotating = true;
        LookAtCoord(cam.ScreenToWorldPoint(Input.mousePosition));
        }
    }

    public void LookAtObject(GameObject obj)
    {
        LookAtCoord(obj.transform.position);
    }
    /// <summary>
    /// Atan2 measures from the +x axis, so subtracting 90 makes zero rotation face up. A target
    /// straight above gives 90 - 90 = 0. The z component does not affect the angle.
    /// </summary>
    public void LookAtCoord(Vector3 targetCoord)
    {
        //determine the vector from this object to the target
        Vector3 vector = targetCoord - transform.position;
        //normalize it so the length of the vector equals 1
        vector.Normalize();

        //use a bit of trigonometry to calculate the angles in radians
        float angle = Mathf.Atan2(vector.y, vector.x);
        //convert the angle from radians to degrees
        angle *= Mathf.Rad2Deg;
        //rotate the arrow
        my.rotation = Quaternion.Euler(0, 0, angle - 90);
        isRotating = false;
    }
}
