/*
 * Spins the object each frame by rotateSpeed degrees, which is random between 0.1 and 1, about a
 * random axis; scaling the axis by deltaTime changes only its length.
 */
using UnityEngine;

public class RandomRotate : MonoBehaviour {

	Vector3 lockAxis ;
	public float rotateSpeed;

	void Start()
	{
		lockAxis = Random.rotationUniform.eulerAngles;
		rotateSpeed = Random.Range (0.1f, 1f);
	}

	void Update() {
		transform.Rotate(lockAxis * Time.deltaTime, rotateSpeed);
	}
}
