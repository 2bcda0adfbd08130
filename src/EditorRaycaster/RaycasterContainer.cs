/*
 * Draws scene-view gizmos for an ordered waypoint list. Each waypoint gets a translucent cyan
 * sphere of radius 2 and a wire sphere of radius 20, and a green line joins it to the next entry.
 * Null or destroyed entries are skipped and get no line.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EditorRaycaster
{
	
	public class RaycasterContainer : MonoBehaviour {

		public List<Transform> waypoints = new List<Transform>();
	
		// ====================================================================
		void OnDrawGizmos()
		{
			for (int n=0; n<waypoints.Count; n++)
			{
				if (!waypoints[n]) continue;
				Gizmos.color = new Color(0,1,1,0.3f);
				Gizmos.DrawSphere(waypoints[n].transform.position,2f);
				Gizmos.DrawWireSphere(waypoints[n].transform.position,20f);

				if (n < waypoints.Count-1 && waypoints[n] && waypoints[n+1] && waypoints.Count > 0){

					Gizmos.color = Color.green;
					if (n < waypoints.Count-1)
					{
						Gizmos.DrawLine(waypoints[n].position,waypoints[n+1].position);
					}
				}
			}

		}
		
	}
	
}
