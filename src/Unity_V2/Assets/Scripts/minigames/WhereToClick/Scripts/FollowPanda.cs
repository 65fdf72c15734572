using UnityEngine;

public class FollowPanda : MonoBehaviour
{
    public Transform objectToFollow;
    public float yOffset = -2f;

    private Transform thisTransform;
    private Vector3 newPos;

    // Start is called before the first frame update
    void Start()
    {
        thisTransform = transform;
    }

    // Update is called once per frame
    void Update()
    {
        // Places this object at the target shifted by yOffset. For example, target y 3 with the
        // default -2 gives y 1.
        if (thisTransform.position != new Vector3(objectToFollow.position.x, objectToFollow.position.y + yOffset, objectToFollow.position.z))
        {
            thisTransform.position = new Vector3(objectToFollow.position.x, objectToFollow.position.y + yOffset, objectToFollow.position.z);
        }
    }
}
