/*
 * Holds one page entry of a sequence: its asset reference, selection flag, numeric ID, type, and
 * name, path and file strings. The controller loads a page's prefab by pageName.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

[Serializable]
public class PageObject : ISerializable
{
    public UnityEngine.Object page;
    public bool pageSelected = false;
    public int pageID = 0;
    public PageType pageType;

    public string pageName = string.Empty;
    public string pagePath = string.Empty;
    public string fileInfo = string.Empty;



    #region ISerializable implementation

    void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
    {
    }

    #endregion

}
