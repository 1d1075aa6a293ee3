/*
 * Spins a rigidbody wheel with the arrow keys and passes its spin speed to a material property for
 * motion-vector display.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    public float acceleration;

    public Renderer motionVectorRenderer;

    private static class Uniforms
    {
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }

    private Rigidbody m_Rigidbody;

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // Raised so the wheel can spin well past 25 rad/s, the speed at which the shader value
        // reaches its clamp.
        m_Rigidbody.maxAngularVelocity = 100;
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(-1, 0, 0) * acceleration, ForceMode.Acceleration);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(1, 0, 0) * acceleration, ForceMode.Acceleration);
        }

        var angularVelocity = -m_Rigidbody.angularVelocity.x;

        // Example: -20 rad/s about x gives 20 / 100 = 0.2, while 50 rad/s gives 0.5, which is
        // clamped to 0.25.
        float motion = angularVelocity / 100.0f;

        if (motionVectorRenderer)
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(motion, -0.25f, 0.25f));
    }
}
