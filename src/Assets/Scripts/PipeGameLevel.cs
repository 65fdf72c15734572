/*
 * Runs one pipe-rotation puzzle round. Interactive grid pieces start at a random quarter-turn, and
 * each mouse release turns the clicked piece 90 degrees and re-traces the path. The trace starts
 * where the start point's exit collider meets the first pipe. It then follows each pipe's exit
 * collider into whichever neighbouring pipe collides with it, until no neighbour does or the last
 * pipe is reached and touches the end point. On success clicks are locked, a coroutine fills the
 * route with water piece by piece in reverse order, and EndLevel is raised after the closing
 * animations.
 */
using System.Collections.Generic;
using EduUtils;
using EduUtils.GameUtil;
using UnityEngine;
using Events = EduUtils.Events;

public class PipeGameLevel : MonoBehaviour
{
    /// <summary>
    /// Set true only when checkPath finds a connected route, and false whenever a trace stops
    /// short.
    /// </summary>
    [ReadOnly] public bool pathIsComplete;
    /// <summary>
    /// Raised with 2 on each accepted click and with 1 when the route completes.
    /// </summary>
    public event UnityEngine.Events.UnityAction<int> DoSound;
    public event UnityEngine.Events.UnityAction EndLevel;

    public PipeElementGrid grid;
    public PipeElement startPoint;
    public PipeElement endPoint;
    public int firstPipeIndex;
    public int lastPipeIndex;
    public Animator flowerAnimator;
    public Animator startWaterFlowAnimator;
    public Animator endWaterFlowAnimator;

    private PipeElement firstPipe;
    private PipeElement lastPipe;
    private bool canClick = true;
    private bool isComplete;

    void Start()
    {
        // The first pipe is the last element of grid entry firstPipeIndex and the last pipe is
        // element 0 of grid entry lastPipeIndex, so both indices must be set before Start runs.
        firstPipe = grid[firstPipeIndex][grid[firstPipeIndex].elements.Length - 1];
        lastPipe = grid[lastPipeIndex][0];
        foreach (PipeElement element in grid)
        {
            if (element.activePipe.interactive)
            {
                PipeElementEvent clickEvent = element.gameObject.AddComponent<PipeElementEvent>();
                clickEvent.MouseEvent += interactiveElementClick;
                // Random.Range with ints excludes 4, so each piece gets 0, 90, 180 or 270 extra
                // degrees, and a piece may already sit in a solving orientation.
                element.transform.set2DRotation(element.transform.get2DRotation() + 90 * Random.Range(0, 4));
            }
        }
    }

    void interactiveElementClick(PipeElement target, Events.MouseEventType type)
    {
        // Only mouse-up counts, and nothing rotates once the route is complete or the water
        // animation has locked input.
        if (type == Events.MouseEventType.UP && canClick && !isComplete)
        {
            if (DoSound != null)
                DoSound(2);
            target.transform.set2DRotation(target.transform.get2DRotation() + 90);
            checkPath();
        }
    }

    void checkPath()
    {
        // first element to start

        PipePathCollision firstPipeCollider = firstPipe.activePipe.getCollision(startPoint.activePipe.getExitCollider(null, true));
        if (firstPipeCollider == null)
        {
            Debug.Log("Path terminates at first  pipe");
            pathIsComplete = false;
            return;
        }


        List<PipeElement> route = new List<PipeElement>();
        List<Vector3> positionRoute = new List<Vector3>();
        bool done = false;
        route.Add(firstPipe);
        positionRoute.Add(firstPipe.activePipe.getExitCollider(firstPipeCollider.collider, false).transform.position);

        BoxCollider2D collider = null;
        // Fallback exit for the first pipe: of its first collider pair, the one the start point
        // did not hit. It is used when getExitCollider(null, false) gives null on the first step.
        BoxCollider2D exitCollider =
            firstPipeCollider.collider == firstPipe.activePipe.colliders[0].col1
                ? firstPipe.activePipe.colliders[0].col2
                : firstPipe.activePipe.colliders[0].col1;


        while (!done)
        {
            int lastIndexOfRoute = route.Count - 1;

            // On the first pass collider is still null. Afterwards it is the entry collider found
            // in the previous step, from which getExitCollider finds the opposite opening.
            collider = route[lastIndexOfRoute].activePipe.getExitCollider(collider, false) == null
                ? exitCollider
                : route[lastIndexOfRoute].activePipe.getExitCollider(collider, false);

            GridPoint[] neighborPositions = grid.getNeighbors(grid.getPositionOfDirectChild(route[lastIndexOfRoute]), false);
            // Only direct neighbours of the current cell, looked up by grid position, are tested
            // for the next piece.
            PipePathCollision collision = checkCollisions(collider, neighborPositions);
            if (collision == null)
            {
                done = true;
                Debug.Log("Path terminates wrong:" + route[lastIndexOfRoute]);
                pathIsComplete = false;
            }
            else
            {
                collider = collision.collider;
                route.Add(collision.target.parentElement);
                positionRoute.Add(collision.collider.transform.position);
                // Reaching lastPipe is not enough: it must also collide with the end point's exit
                // collider, otherwise the walk continues past it.
                if (collision.target.parentElement == lastPipe &&
                    lastPipe.activePipe.getCollision(endPoint.activePipe.getExitCollider(null, true)) != null)
                {
                    isComplete = true;
                    done = true;
                    pathIsComplete = true;
                    if (DoSound != null)
                        DoSound(1);
                    Debug.Log("Path terminates at end station");
                    ColorizePath(route);
                }
            }
        }
    }

    /// <summary>
    /// Locks input before the water animation starts, so the finished route cannot be rotated while
    /// it plays.
    /// </summary>
    private void ColorizePath(List<PipeElement> route)
    {
        canClick = false;
        StartCoroutine(AnimateWaterFlow(route));
    }

    private IEnumerator<WaitForSeconds> AnimateWaterFlow(List<PipeElement> route)
    {
        startWaterFlowAnimator.Play("flow1");
        yield return new WaitForSeconds(0.3f);
        for (int i = route.Count - 1; i >= 0; i--)
        {
            // Child index 2 of the active pipe is the water object that gets oriented and then
            // shown.
            Transform waterTransform = route[i].activePipe.transform.GetChild(2);
            GameObject water = waterTransform.gameObject;
            var split = route[i].name.Split('_');
            // Grid row and column come from the object name, as its second and third
            // underscore-separated parts.
            int row = int.Parse(split[1]);
            int col = int.Parse(split[2]);

            var rot = route[i].transform.rotation;
            float angleZ = rot.eulerAngles.z;
            // Euler z lies in [0, 360), so a rotation just under 360, e.g. 359.6, becomes -0.4 and
            // falls in the zero-degree band below.
            if (angleZ > 359)
                angleZ -= 360;


            if (route[i].elementType == PipeElement.PipeElementType.CURVE)
            {
                // The last route element is animated first and has no route[i + 1] to compare
                // with, so only its 90 degree case is flipped.
                if (i == route.Count - 1)
                {
                    if (angleZ >= 89 && angleZ <= 91)
                    {
                        waterTransform.Rotate(new Vector3(0, 0, 90));
                        waterTransform.localScale = new Vector3(-1, 1, 1);
                    }
                }
                else if (angleZ >= -1 && angleZ <= 1)
                {
                    // route[i + 1] is the piece filled just before this one. Despite the variable
                    // name, it holds that piece's row here, and which side it lies on decides
                    // whether this curve's water is turned 90 degrees and mirrored.
                    int intColChecker = int.Parse(route[i + 1].name.Split('_')[1]);
                    if (intColChecker < row)
                    {
                        waterTransform.Rotate(new Vector3(0, 0, 90));
                        waterTransform.localScale = new Vector3(-1, 1, 1);
                    }
                }
                else if (angleZ >= 89 && angleZ <= 91)
                {
                    int intColChecker = int.Parse(route[i + 1].name.Split('_')[2]);
                    if (intColChecker < col)
                    {
                        waterTransform.Rotate(new Vector3(0, 0, 90));
                        waterTransform.localScale = new Vector3(-1, 1, 1);
                    }
                }
                else if (angleZ >= 179 && angleZ <= 181)
                {
                    int intColChecker = int.Parse(route[i + 1].name.Split('_')[1]);
                    if (intColChecker > row)
                    {
                        waterTransform.Rotate(new Vector3(0, 0, 90));
                        waterTransform.localScale = new Vector3(-1, 1, 1);
                    }
                }
                else if (angleZ >= 269 && angleZ <= 271)
                {
                    int intColChecker = int.Parse(route[i + 1].name.Split('_')[2]);
                    if (intColChecker > col)
                    {
                        waterTransform.Rotate(new Vector3(0, 0, 90));
                        waterTransform.localScale = new Vector3(-1, 1, 1);
                    }
                }
            }

            else if (route[i].elementType == PipeElement.PipeElementType.LINE && i < route.Count - 1)
            {
                // Straight pieces are only mirrored, never rotated. Whether the column or the row
                // of the previous piece is compared depends on whether this piece lies at 0/180 or
                // at 90/270 degrees.
                if (angleZ >= -1 && angleZ <= 1)
                {
                    int intColChecker = int.Parse(route[i + 1].name.Split('_')[2]);
                    if (intColChecker > col)
                    {
                        waterTransform.localScale = new Vector3(-1, 1, 1);
                    }
                }
                else if (angleZ >= 89 && angleZ <= 91)
                {
                    int intColChecker = int.Parse(route[i + 1].name.Split('_')[1]);
                    if (intColChecker < row)
                    {
                        waterTransform.localScale = new Vector3(-1, 1, 1);
                    }
                }
                else if (angleZ >= 179 && angleZ <= 181)
                {
                    int intColChecker = int.Parse(route[i + 1].name.Split('_')[2]);
                    if (intColChecker < col)
                    {
                        waterTransform.localScale = new Vector3(-1, 1, 1);
                    }
                }
                else if (angleZ >= 269 && angleZ <= 271)
                {
                    int intColChecker = int.Parse(route[i + 1].name.Split('_')[1]);
                    if (intColChecker > row)
                    {
                        waterTransform.localScale = new Vector3(-1, 1, 1);
                    }
                }
            }

            // Each piece is revealed 0.3 seconds after the previous one.
            water.SetActive(true);
            yield return new WaitForSeconds(0.3f);
        }

        endWaterFlowAnimator.enabled = true;
        yield return new WaitForSeconds(1.05f);
        flowerAnimator.enabled = true;
        yield return new WaitForSeconds(.2f);
        // lastPipeDone runs two seconds later, called by method name through Invoke, so renaming
        // that method breaks this call.
        Invoke("lastPipeDone", 2);
    }

    void lastPipeDone()
    {
        Debug.Log("Level is complete!");
        // Both water animators return to idle states before the listener is notified.
        startWaterFlowAnimator.Play("idleStartFlow");
        endWaterFlowAnimator.Play("idleEndFlow");


        if (EndLevel != null)
            EndLevel();
    }


    /// <summary>
    /// Returns the first neighbour, in the order getNeighbors lists them, whose active pipe
    /// collides with lastCollider, or null when none does.
    /// </summary>
    PipePathCollision checkCollisions(BoxCollider2D lastCollider, GridPoint[] neighborPositions)
    {
        foreach (GridPoint position in neighborPositions)
        {
            PipePathCollision collision = grid[position.x][position.y].activePipe.getCollision(lastCollider);
            if (collision != null)
                return collision;
        }

        return null;
    }
}

/// <summary>
/// Result of a collision test: the collider that was hit and the Pipe it belongs to. checkPath uses
/// the collider as the next entry and target.parentElement as the next route cell.
/// </summary>
public class PipePathCollision
{
    public BoxCollider2D collider;
    public Pipe target;

    public PipePathCollision(BoxCollider2D collider, Pipe target)
    {
        this.collider = collider;
        this.target = target;
    }
}
