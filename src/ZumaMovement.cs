using System.Threading;
using System.Globalization;
using UnityEngine;

public class ZumaMovement : MonoBehaviour
{
    public GameObject startPoint;
    public ZumaStartSpot zumaStartScript;

    public float waypointRadius = 1.5f;       // switch from one waypoint to the next at this range
    public float damping = 0.1f;
    public float speed = 2.0f;
    public bool faceHeading = true;
    public float rotateSpeed = -5.0f;

    public Transform[] waypoints;             // list of all waypoints the path folows. in Unity, this array contains all items that have an index position.
    public bool loop;               // if true tells the path to continue from the end point to the start point
    public Vector3 currentHeading;
    public Vector3 targetHeading;

    public int targetwaypoint;                // current target waypoint number
    public Transform xform;                     // transform instance

    private bool useRigidbody;
    private Rigidbody  rigidmember;

    public int step;

    public Vector3 ourHeading;

    private void Awake () {
        Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

        xform = transform;

        //ini "waypoint" data
        startPoint = GameObject.FindWithTag("waypoints");
        zumaStartScript = startPoint.GetComponent<ZumaStartSpot>(); // zuma's code is not on his start object anymore. find it on another object
        waypoints = zumaStartScript.waypoints; // because of this be sure you actually have a design and zuma script present when level is loaded
    }

    // Use this for initialization
    protected void Start ()
    {
        currentHeading = xform.forward;

        // if there are no waypoints specified we disable the script
        if (waypoints.Length <= 0) {
            Debug.Log("No waypoints on " + name);
            enabled = false;
        }

        // Enables path to use a rigidbody
        if (rigidbody != null)
        {
            useRigidbody = true;
            rigidmember = rigidbody;
        }

        // Disables path to use a rigidbody
        else
        {
            useRigidbody = false;
        }
    }

    // Update is called once per frame
    protected void Update ()
    {
        // Steers the heading towards the target waypoint
        targetHeading = waypoints[targetwaypoint].position - xform.position;
        currentHeading = Vector3.Lerp(currentHeading, targetHeading.normalized, damping);

        if(useRigidbody == true)
        {
            // Multiplies the direction heading by speed to move object
            rigidmember.velocity = currentHeading * speed;
        }

        else
        {
            // Multiples the translation by standard framerate and speed to move object
            xform.position += currentHeading * Time.deltaTime * speed;
        }

        // Simple object look implementation
        if (faceHeading)
        {
            xform.LookAt(xform.position + currentHeading);
        }

        // check if we are close to the next waypoint
        if (Vector3.Distance(xform.position, waypoints[targetwaypoint].position) <= waypointRadius)
        {
            // Increments to the next waypoint in the array
            targetwaypoint++;

            if (targetwaypoint >= waypoints.Length)
            // End of path has been reached
            {
                // resets back to the first waypoint in the array
                targetwaypoint = 0;

                if (!loop)
                {
                    enabled = false;
                }
            }
        }

       transform.position = new Vector3(transform.position.x, transform.position.y, 2);

    }

    /// <summary>
    /// Helps display the path in a viewport readable format
    /// </summary>
    public void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        if (waypoints == null) {
            return;
        }

        for (int i = 0; i < waypoints.Length; i++) {
            Vector3 pos = waypoints[i].position;
            if (i > 0) {
                Vector3 prev = waypoints[i-1].position;
                Gizmos.DrawLine(prev, pos);
            }
        }
    }
}
