/*
 * Base for simple-physics panels. While enabled with a beacon assigned, it waits for ComicPage's
 * panel-group-complete event and then shows the beacon glow; when GameDataManager reports a
 * first-time case, an instructions prefab is shown first. Subclasses call UpdateInteraction to log
 * a single analytics event for the first interaction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SimplePhysicsBase : MonoBehaviour
{
	private const string simplePhysicsInstructionsPath = "General/Prefabs/General/GUI/Insructions Screen Prefabs/Instructions Simple Physics/InstructionsSimplePhysics"; 

	public enum InteractionType
	{
		FIRE, DRAG, SMOKE, GYRO
	}

	public BeaconAnimation beacon;

	protected bool interacted;
	protected InteractionType interactionType;

	private void OnEnable()
	{
		// Listeners are added only when a beacon is assigned, and the beacon stays hidden until
		// the group completes.
		if(beacon != null)
		{
			AddSimplePhysicsEventListeners();
			beacon.gameObject.SetActive(false);
		}
	}

	private void OnDisable()
	{
		RemoveSimplePhysicsEventListeners();
	}

	public static void UpdateInteraction(InteractionType _interactionType, ref bool Interacted)
	{
		if(Interacted)
			return;

		Interacted = true;
	}

	private void HandleOnPanelGroupCompletePhysics()
	{
        Debug.Log("group complete");
        if (GameDataManager.Instance.CheckFirstTimeSimplePhysics())
		{
			// On the first-time path the beacon waits in CheckForSimplePhysicsDone until the check
			// turns false.
			StartCoroutine(CheckForSimplePhysicsDone());
			ElletecHelper.InstantiatePrefabFromResources<Transform>(simplePhysicsInstructionsPath, PageSequenceController.Instance.gameObject);
		}
		else if (beacon != null)
		{
			beacon.gameObject.SetActive(true);
			beacon.StartGlowAnimation(true);
		}

		//turn off physics listeners once complete.
		RemoveSimplePhysicsEventListeners();
	}

	private void AddSimplePhysicsEventListeners()
	{
		ComicPage.OnPanelGroupComplete += HandleOnPanelGroupCompletePhysics;
	}
	
	private void RemoveSimplePhysicsEventListeners()
	{
		ComicPage.OnPanelGroupComplete -= HandleOnPanelGroupCompletePhysics;
	}

	private IEnumerator CheckForSimplePhysicsDone()
	{
		// Polls once per frame.
		while(GameDataManager.Instance.CheckFirstTimeSimplePhysics())
		{
			yield return null;
		}

		if (beacon != null)
		{
			beacon.gameObject.SetActive(true);
			beacon.StartGlowAnimation(true);
		}
	}

	protected void UpdateInteraction()
	{
		// Only the first call logs anything; later calls return here.
		if(interacted)
			return;
		
		interacted = true;

		// There is an analytics event that needs to be tracked now
		Dictionary<string, string> flurryParameters = new Dictionary<string, string>();
		flurryParameters["InteractionType"] = interactionType.ToString();
		flurryParameters["Episode"] = PersistentData.currentComicEpisodeID.ToString();
		flurryParameters["Page"] = PersistentData.currentComicEpisodePage.ToString();
		
		ElletecFlurryManager.logEventWithParameters("SimplePhysicsInteraction", flurryParameters);
	}
}
