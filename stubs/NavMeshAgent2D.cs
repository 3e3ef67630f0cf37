// Replacement for the third-party NavMeshAgent2D script: no navmesh is baked; while enabled the
// agent walks straight toward its destination and stops stoppingDistance short of it.
using UnityEngine;

public class NavMeshAgent2D : MonoBehaviour
{
    public float speed = 3.5f;
    public float stoppingDistance;
    private Vector2 destination;
    private bool hasDestination;

    public bool SetDestination(Vector2 _target)
    {
        destination = _target;
        hasDestination = true;
        return true;
    }

    public bool Warp(Vector2 _position)
    {
        transform.position = new Vector3(_position.x, _position.y, transform.position.z);
        hasDestination = false;
        return true;
    }

    void Update()
    {
        if (!hasDestination)
            return;
        Vector2 way = destination - (Vector2)transform.position;
        float step = Mathf.Min(speed * Time.deltaTime, way.magnitude - stoppingDistance);
        if (step > 0)
            transform.position += (Vector3)(way.normalized * step);
    }
}
