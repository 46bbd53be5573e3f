/*
 * A serializable pair of a string id and a Unity Font.
 */
using System;
using UnityEngine;

[Serializable]
public class FontList
{
	public string id;
	public Font font;
}
