/*
 * Spins a rigidbody about its local x axis with the arrow keys and feeds its spin rate to a
 * material's _MotionAmount property. If both arrow keys are held, Up wins.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{

	public float acceleration;
    public Renderer motionVectorRenderer;

    static class Uniforms
    {
        /// <summary>
        /// Caches the shader property ID so each frame avoids a string lookup.
        /// </summary>
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }

    Rigidbody m_Rigidbody;

	void Start ()
	{
		m_Rigidbody = GetComponent<Rigidbody>();

		// Raises the spin limit so the wheel can reach 100 rad/s.
		m_Rigidbody.maxAngularVelocity = 100.0f;
	}
	
	void Update ()
	{
        if (Input.GetKey(KeyCode.UpArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0f, 0f), ForceMode.Acceleration);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0f, 0f), ForceMode.Acceleration);
        }

        // Maps spin to a shader value: −10 rad/s about x gives 0.1, and −50 gives 0.5, which the
        // clamp below cuts to 0.25.
        float motionAmount = -m_Rigidbody.angularVelocity.x / 100f;

        if (motionVectorRenderer)
        {
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(motionAmount, -0.25f, 0.25f));
        }
    }
}
