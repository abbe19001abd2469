using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// Draws a circle outline matching a trigger collider of the same radius.
/// </summary>
[RequireComponent(typeof(LineRenderer))]//automatically attach a line renderer here
[RequireComponent(typeof(CircleCollider2D))]//autoattach a circle collider too
public class circleRenderScript : MonoBehaviour
{
    private LineRenderer line;
    private CircleCollider2D col;
    [SerializeField]
    private float radius = 3.5f;
    private int pointNum = 60;
    // Start is called before the first frame update
    void Start()
    {
        line = GetComponent<LineRenderer>();
        line.startWidth = 0.1f;//circle width
        // One extra point closes the loop; the last point lands where the first began.
        line.positionCount = pointNum + 1;//circle detail
        col = GetComponent<CircleCollider2D>();
        col.radius = radius;
        // Trigger only, so it detects overlap without blocking physics.
        col.isTrigger = true;
        /*what am I doing here? Why should I care about all of these numbers? 
        In the end, I just need to acces the circle collider, set its radius, then the circle renderer and have it match the collider size. Why isn't the circle collider doing this automatically?*/
       //it kinda is, but it doesn't have any way to feed radius into the line renderer
        float theta = 0f; 
        // Runs pointNum + 1 times, filling every LineRenderer position.
        for (int i = 0; i <= pointNum; i++)
        {
            // With 60 points each step is 6 degrees, starting at 6 and ending at 366.
            theta += 360f / pointNum;
            Vector3 pos = new Vector3();
            // World-space points, so the line does not follow later moves of the object.
            pos.x = Mathf.Sin(Mathf.Deg2Rad * theta) * radius + transform.position.x; //pretty sure there is a better way of converting a circle angle to its radius path, but whatever i don't know trig
            pos.y = Mathf.Cos(Mathf.Deg2Rad * theta) * radius + transform.position.y;//all the things with +'s are to make the circle centers match the game object position of this router
            line.SetPosition(i, pos);
        }
    }

}
