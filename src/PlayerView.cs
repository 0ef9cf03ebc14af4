using UnityEngine;

/// <summary>
/// The car: drives along its forward, brakes, and counts how far it turns while off the ground.
/// </summary>
public class PlayerView : MonoBehaviour
{
    public Rigidbody rb;
    public TrailRenderer trailRenderer;
    public Material material;
    public bool isFlipped;

    const float TOP_SPEED = 20f;
    const float ACCELERATION = 30f;
    const float BRAKING = 10f;

    float turned;
    Quaternion lastRotation;

    public void Accelerate()
    {
        rb.velocity += transform.forward * ACCELERATION * Time.deltaTime;
        SetFlatSpeed(Mathf.Min(FlatSpeed(), TOP_SPEED));
    }

    /// <summary>
    /// Slows the forward motion toward 0. The fall is left to gravity.
    /// </summary>
    public void Brake()
    {
        SetFlatSpeed(Mathf.Max(0, FlatSpeed() - BRAKING * Time.deltaTime));
    }

    float FlatSpeed()
    {
        return new Vector3(rb.velocity.x, 0, rb.velocity.z).magnitude;
    }

    void SetFlatSpeed(float speed)
    {
        float current = FlatSpeed();
        if (current == 0) return;
        float scale = speed / current;
        rb.velocity = new Vector3(rb.velocity.x * scale, rb.velocity.y, rb.velocity.z * scale);
    }

    void FixedUpdate()
    {
        // A full turn in the air shows the perfect popup once, until UpdateProgress clears isFlipped.
        if (Controller.self.playerController.isGround)
        {
            turned = 0;
        }
        else
        {
            turned += Quaternion.Angle(lastRotation, transform.rotation);
        }
        lastRotation = transform.rotation;

        if (turned >= 360 && !isFlipped)
        {
            isFlipped = true;
            Controller.self.playerController.ShowPerfect();
        }
    }
}
