/*
 * Drives an animated walker from a TSTrafficAI. Start registers two delegates: the AI pushes
 * steering, brake and throttle into OnAIUpdate and reads forward speed from UpdateSpeed. Each
 * frame Update passes the stored speed and a turn angle to Locomotion.
 */
using UnityEngine;

public class PedestrianController : MonoBehaviour
{
    protected Animator animator;
    private float speed;
    public float direction;
    private Locomotion locomotion;

    private Rigidbody body;

    void Start()
    {
        body = GetComponent<Rigidbody>();
        this.animator = GetComponent<Animator>();
        this.locomotion = new Locomotion(this.animator);

        TSTrafficAI trafficAI = GetComponent<TSTrafficAI>();
        trafficAI.OnUpdateAI = new TSTrafficAI.OnUpdateAIDelegate(OnAIUpdate);
        trafficAI.UpdateCarSpeed = new TSTrafficAI.GetCarSpeedDelegate(this.UpdateSpeed);
    }

    /// <summary>
    /// Reports the velocity along the facing direction to the AI as forward speed.
    /// </summary>
    void UpdateSpeed(out float carSpeed)
    {
        carSpeed = Vector3.Dot(body.velocity, transform.forward);
    }

    void OnAIUpdate(float steering, float brake, float throttle, bool isUpSideDown)
    {
        // Brake is subtracted from throttle and the result clamped, so throttle 0.8 and brake 0.3
        // give 0.5, and brake above throttle gives 0.
        this.speed = Mathf.Clamp01( throttle - brake);
        this.direction = steering;
    }

    // Update is called once per frame
    void Update()
    {
        if (this.animator)
        {   
            if (this.body.constraints != RigidbodyConstraints.FreezeRotation)
            {
                // This replaces all other constraints with a rotation freeze, and is assigned only
                // when they differ.
                this.body.constraints = RigidbodyConstraints.FreezeRotation;
            }
            
            
            // Steering is scaled to degrees, so a full steering value of 1 passes 45.
            this.locomotion.Do(this.speed, 45.0f * this.direction);
        }
    }
}
