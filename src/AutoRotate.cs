/*
 * Gives the object one random rotation when it starts, in edit mode too. Each Euler angle is drawn
 * between min and max, except the flagged axes, which keep their current angle.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AutoRotate : MonoBehaviour
{

	public bool keepX;
	public bool keepY;
	public bool keepZ;
	public Vector3 min;
	public Vector3 max;

	void Start()
	{
		float rotX = Random.Range(min.x, max.x);
		float rotY = Random.Range(min.y, max.y);
		float rotZ = Random.Range(min.z, max.z);

		if (keepX)
			rotX = this.transform.rotation.eulerAngles.x;

		if (keepY)
			rotY = this.transform.rotation.eulerAngles.y;

		if (keepZ)
			rotZ = this.transform.rotation.eulerAngles.z;

		this.transform.rotation = Quaternion.Euler(new Vector3(rotX, rotY, rotZ));
	}
}
