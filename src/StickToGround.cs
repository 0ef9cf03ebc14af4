/*
 * Tilts a rigidbody to follow the ground. A ray cast straight down from a point offset ahead finds
 * the surface normal, or world up if nothing lies within distance.
 */
using UnityEngine;

public class StickToGround : MonoBehaviour
{
    public LayerMask mask;

    public float offset = 0.2f;
    public float distance = 0.2f;

    private Rigidbody rb;

    private void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    private void FixedUpdate()
    {
        RaycastHit hitInfo;
        var point = transform.position + transform.forward * offset;
        var down = PV.v_0_m1_0;

        Debug.DrawRay(point, down * distance, Color.red);
        bool isHitGround = Physics.Raycast(point, down, out hitInfo, distance, mask);

        var forward = rb.transform.forward;
        var up = isHitGround ? hitInfo.normal : Vector3.up;

        var right = Vector3.Cross(forward, up);

        // Crossing twice projects forward onto the plane normal to up, so the heading is kept on
        // slopes.
        var forwardGround = Vector3.Cross(up, right);

        var currentRotation = rb.transform.rotation;
        var upRotation = Quaternion.LookRotation(forwardGround, up);

        float turnSpeed = 0.05f;
        // With a 0.02-second step, t is 0.4, so the rotation covers 40 percent of the gap per
        // step; Slerp clamps t above 1.
        rb.MoveRotation(Quaternion.Slerp(currentRotation, upRotation, Time.deltaTime / turnSpeed));
    }
}
