/*
 * Turns this object toward Camera.main every frame, in edit mode as well. A limitAxis of "x", "y"
 * or "z" (spaces trimmed) puts the object's own coordinate on that axis into the look point. For
 * example, "y" keeps the look point level, so the object turns only around its vertical axis. Any
 * other value faces the camera directly.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Art_LookCamera : MonoBehaviour
{
    /// <summary>
    /// x为限制旋转y轴，y为限制旋转x轴,z为限制旋转z轴
    /// </summary>
	public string limitAxis;


	void Start ()
	{
	}
	 
	void Update ()
	{
		Vector3 lookPos = Vector3.zero;
		Vector3 camPos = Camera.main.transform.position;
		if (string.IsNullOrEmpty (limitAxis)) {
			lookPos = camPos;
		} else if (limitAxis.Trim () == "x") {
			lookPos = new Vector3 (transform.position.x, camPos.y, camPos.z);
		} else if (limitAxis.Trim () == "y") {
			lookPos = new Vector3 (camPos.x, transform.position.y, camPos.z);
		} else if (limitAxis.Trim () == "z") {
			lookPos = new Vector3 (camPos.x, camPos.y, transform.position.z);
		} else {
			lookPos = camPos;
		}
		
		transform.LookAt (lookPos);
  
	}

}
