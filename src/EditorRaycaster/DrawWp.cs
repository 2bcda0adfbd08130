using System;
using UnityEngine;

namespace EditorRaycaster
{
	/// <summary>
	/// Holds gizmo settings only. Its OnDrawGizmos draws nothing.
	/// </summary>
	public class DrawWp : MonoBehaviour
	{
		public GizmoType gizmoType;									// Type of the wp gizmo.
		public Color gizmoColor = Color.yellow;						// Color of the wp gizmo.
		public float size = 2;										// Size.
		
		// ====================================================================
		void OnDrawGizmos() {
		}

	}
	
}
