/*
 * Data holder for a 2D path: its corner points and a NavMeshPathStatus.
 */
using UnityEngine;
using UnityEngine.AI;

public class NavMeshPath2D
{
    public Vector2[] corners;
    public NavMeshPathStatus status;
}
