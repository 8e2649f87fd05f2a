/*
 * Holds an inspector-set array of waypoint transforms and has no behaviour of its own.
 */
using UnityEngine;
using LitJson;
public class ZumaStartSpot : MonoBehaviour
{
    public Transform[] waypoints;
}
