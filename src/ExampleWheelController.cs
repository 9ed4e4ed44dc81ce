using UnityEngine;
using UnityEngine.Rendering;



// This script is an example of how an object can be turned by applying force from the side.
// When the user hits keys, we use Rigidbody.AddRelativeTorque to add turning force. 
// The wheel could spin indefinitely, being limited here by the setting made to Rigidbody.maxAngularVelocity.
// In each Update we check the spin and compare to maxAngularVelocity to get a scaling term for how much a wheel spins.
// We bring that parameter, motionAmount, over to the shader attached to the wheel with material.SetFloat.


public class ExampleWheelController : MonoBehaviour
{
	public float              acceleration;
	public Renderer           motionVectorRenderer;

#pragma warning disable 0414
	private Rigidbody         m_Rigidbody = null;


	// Initialization code common to all runs
	void Start()
	{
		m_Rigidbody = GetComponent<Rigidbody>();
		// The cap is raised to 100 to match the divisor used for motionAmount below.
		m_Rigidbody.maxAngularVelocity = 100.0f;
	}


	// Update is called once per frame
	void Update()
	{
		if (Input.GetKey(KeyCode.UpArrow))
		{
			m_Rigidbody.AddRelativeTorque(new Vector3(-1.0f * acceleration, 0.0f, 0.0f), ForceMode.Acceleration);
		}

		else if (Input.GetKey(KeyCode.DownArrow))
		{
			m_Rigidbody.AddRelativeTorque(new Vector3(1.0f * acceleration, 0.0f, 0.0f), ForceMode.Acceleration);
		}

		// Scales the spin against the 100 cap and flips the sign, so spin around negative x reads
		// positive. For example, 20 rad/s gives 0.2.
		float motionAmount = -m_Rigidbody.angularVelocity.x / 100.0f;

		if (motionVectorRenderer)
		{
			// The value is clamped to ±0.25, which is reached at 25 rad/s, so faster spins look
			// the same.
			motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(motionAmount, -0.25f, 0.25f));
		}
	}
	
	static class Uniforms
	{
		internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
	}
}
