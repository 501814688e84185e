/*
 * Fades a line renderer's two end colours and destroys the object once both are transparent.
 */
using UnityEngine;

[System.Serializable]
public class LineRend : MonoBehaviour {
	public LineRenderer lineRenderer;
	public Color c1;
	public Color c2;
	
	void Start ()
	{
		lineRenderer = GetComponent(typeof(LineRenderer)) as LineRenderer;
	}
	
	void Update ()
	{
		lineRenderer.SetColors(c1, c2);
		// Starting from alpha 1, c1 loses 4 per second and clears in 0.25 s, while c2 loses 2 per
		// second and clears in 0.5 s.
		c2.a -= 0.4f * Time.deltaTime * 5;
		c1.a -= 0.4f * Time.deltaTime * 10;
		
		if (c1.a <= 0 && c2.a <= 0)
			Destroy(this.gameObject);
	}
}
