/*
 * Draws a sphere gizmo of the chosen colour and radius in the editor.
 */
using UnityEngine;

public class MyGizmo : MonoBehaviour 
{
	public Color myColor;
	public float myRadiors;
	void OnDrawGizmos()
	{
		Gizmos.color = myColor;
		Gizmos.DrawSphere(this.gameObject.transform.position,myRadiors);
	}
}
