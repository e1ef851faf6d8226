/*
 * Eases the camera so the target sits at viewport point (xPos, yPos), and cycles the shared cube
 * material's colour along a gradient.
 */
using UnityEngine;

public class SmoothCamera2D : MonoBehaviour {

    public Transform target;
    public float dampTime = 0.15f;
    public Gradient cubeGradient;
    public Material cubeMaterial;

    private Vector3 velocity = Vector3.zero;
    public float xPos = 0.5f;
    public float yPos = 0.15f;
    public float strobeDuration = 25f;
    void Update()
    {
        if (target)
        {
            Vector3 point = Camera.main.WorldToViewportPoint(target.position);
            // The world offset between the target and that viewport point, taken at the target's
            // depth, becomes SmoothDamp's goal.
            Vector3 delta = target.position - Camera.main.ViewportToWorldPoint(new Vector3(xPos, yPos, point.z));
            Vector3 destination = transform.position + delta;
            transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
        }
        // PingPong runs 0 to 1 and back, strobeDuration seconds each way: a 50 s cycle at 25.
        float pingPongValue = Mathf.PingPong(Time.time / strobeDuration, 1.0f);
        cubeMaterial.color = cubeGradient.Evaluate(pingPongValue);
    }
}
