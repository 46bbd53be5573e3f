/*
 * Serializable data for one selectable tool: its type, labels, image, panel, select button and
 * frame.
 */
using UnityEngine;

[System.Serializable]
public class CalibrationTool
{
	public ABTType type;
	public UILabel title;
	public UILabel subTitle;
	public UISprite toolImage;
	public UIPanel containerPanel;
	public UIImageButton selectButton;
	public UISprite calibrationFrame;
}
