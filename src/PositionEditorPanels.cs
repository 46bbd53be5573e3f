/*
 * Every frame, clamps panelNumber into the array range, places the selected panel at x = 0 and
 * lays out the other non-null panels to its right, each one increment plus padding further along.
 */
using UnityEngine;

public class PositionEditorPanels : MonoBehaviour
{
	public int panelNumber;
	public GameObject[] panelObjects;
	private GameObject activePanel;
	private float posX;
	public float padding = 800f;
	float increment = 1024f;

	void Start () 
	{
	
	}
	
	void Update () 
	{

		if (panelObjects.Length != 0)
		{
			if (panelNumber>panelObjects.Length-1)
			{
				
				panelNumber = panelObjects.Length-1;
			}
			else if (panelNumber<0)
			{
				panelNumber = 0;
			}
			
			if(panelObjects[panelNumber] != null){
				
				
				activePanel = panelObjects[panelNumber];
				panelObjects[panelNumber].transform.localPosition = new Vector3(0,0,panelObjects[panelNumber].transform.localPosition.z);
				
				for (int i = 0; i < panelObjects.Length; i++)
				{
					if (panelObjects[i] != null)
					{
						if(activePanel != panelObjects[i])
						{
							// With the defaults each step is 1824, so the other panels sit at
							// 1824, 3648 and so on, in array order.
							posX += increment+padding;
							panelObjects[i].transform.localPosition= new Vector3(posX,0,panelObjects[i].transform.localPosition.z);
						}
					}
				}
				// Resetting posX makes the next frame's layout start again from 0.
				posX = 0;
			}
		}

	}
}
