/*
 * Shows an integer fill as a row of segment objects, turning on the first fill segments and off
 * the rest.
 */
using UnityEngine;
using System.Collections.Generic;

public class AgSegmentedGauge : MonoBehaviour {

	[SerializeField] 	private int 					fill;
	[SerializeField] 	private List<GameObject> 		segments;

	public int Fill { 
		get { return fill; }
		set {
			fill = value;
			
			for(int i = 0; i < segments.Count; i++) {
				// Segment i is on when i + 1 <= fill, so fill 3 shows indices 0 to 2, and fill 0
				// or less hides every segment.
				if(i + 1 <= fill) {
					segments[i].SetActive(true);
				}
				else {
					segments[i].SetActive(false);
				}
			}
		}
	}
}
