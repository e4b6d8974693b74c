/*
 * Sets a uniform random scale between sizeMin and sizeMax once at start, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AutoSize : MonoBehaviour{
	public float sizeMin;
	public float sizeMax;

	void Start()
	{
		float size = Random.Range (sizeMin, sizeMax);
		this.transform.localScale = new Vector3 (size, size, size);
	}
}
