/*
 * Orbits this transform around orbitTarget. Each frame the yaw grows by rotationSpeed degrees per
 * second, so 90 gives a full turn in 4 seconds. The pitch stays at xAngle, and the position sits
 * distanceToTarget back along the eased rotation.
 */
using UnityEngine;

public class Orbiter : MonoBehaviour
{
	public Transform orbitTarget;
	public float smoothRot = 0.1f;
	public float rotationSpeed = 90.0f;
	public float xAngle = 30.0f;
	public float distanceToTarget = 10.0f;

	Transform transformThis;
	float rotY = 135.0f;
	Quaternion targetRotation;

	// Use this for initialization
	void Start ()
	{
	    targetRotation = Quaternion.identity;
	    transformThis = transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		rotY += rotationSpeed * Time.deltaTime;
		var yRotation = Quaternion.Euler(0, rotY, 0);
		targetRotation = yRotation * Quaternion.Euler(xAngle, 0, 0);

		// A factor of deltaTime times smoothRot only partly closes the gap each frame, so a small
		// smoothRot lags further behind the target.
		transformThis.rotation = Quaternion.Slerp(transformThis.rotation, targetRotation, Time.deltaTime * smoothRot);
		transformThis.position = orbitTarget.position + transformThis.rotation * Vector3.forward * (-distanceToTarget);
	}
}
