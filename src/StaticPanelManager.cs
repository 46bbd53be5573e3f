/*
 * Panel manager with no animation: Initialize reports completion at once.
 */
using UnityEngine;

public class StaticPanelManager : PanelManagerBase
{
	public override void Initialize()
	{
		base.Initialize();

		OnComplete();
	}

	protected override void FixedUpdate(){}
}
