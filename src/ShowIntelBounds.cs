/*
 * A debug overlay that draws a tinted rectangle over each found area of an IntelItem, sized and
 * centred from that area's BoxCollider.
 */
using UnityEngine;

[RequireComponent (typeof (IntelItem))]
public class ShowIntelBounds : MonoBehaviour{

	public void CreateBoundries(GameObject[] FoundAreas){
		foreach (GameObject intelBounds in FoundAreas) {
			DrawBoundry(intelBounds);
		}
	}

	public void CreateBoundries(GameObject FoundArea){
		DrawBoundry (FoundArea);
	}

	void DrawBoundry(GameObject FoundArea){
		GameObject obj = new GameObject();
		obj.AddComponent<UITexture>();
		// The size is the collider size times the area's local scale, rounded, so a 200x100
		// collider at scale 1.5 gives 300x150.
		obj.GetComponent<UITexture>().width = Mathf.RoundToInt(FoundArea.GetComponent<BoxCollider>().size.x * FoundArea.transform.localScale.x);
		obj.GetComponent<UITexture>().height = Mathf.RoundToInt(FoundArea.GetComponent<BoxCollider>().size.y * FoundArea.transform.localScale.y);
		obj.GetComponent<UITexture>().color = new Color(.75f, .25f, .75f, .95f);
		obj.GetComponent<UITexture>().depth = 100;
		obj.transform.parent = transform.parent;
		obj.transform.localScale = Vector3.one;
		// Parenting to the area lets the collider centre be set as a local position; reparenting
		// afterwards keeps that world position.
		obj.transform.parent = FoundArea.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localPosition = new Vector3(FoundArea.GetComponent<BoxCollider>().center.x, FoundArea.GetComponent<BoxCollider>().center.y, 0);
		obj.transform.rotation = new Quaternion(0,0,0,0);
		obj.transform.parent = transform.parent;
		obj.layer = 9;
	}
}
