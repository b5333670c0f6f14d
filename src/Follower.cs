using DG.Tweening;
using PathCreation;
using UnityEngine;

public class Follower : MonoBehaviour
{
    public PathCreator pathCreator;
    /// <summary>
    /// Distance advanced per second along the path; 0 holds the vehicle in place.
    /// </summary>
    public float speed = 0.0001f;
    private float distanceTravelled;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Distance keeps growing; Loop wraps it to the path length, so the vehicle circles the
        // path indefinitely.
        distanceTravelled += speed * Time.deltaTime;
        // Position is set in world space, while CarEvents compares local positions against its
        // checkpoints.
        transform.position = pathCreator.path.GetPointAtDistance(distanceTravelled, EndOfPathInstruction.Loop);
        transform.rotation = pathCreator.path.GetRotationAtDistance(distanceTravelled, EndOfPathInstruction.Loop);
    }
}
