using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Saves and loads plain public-field classes as XML files with XmlSerializer. The folder is made
/// when it does not exist yet. Failures are logged, not thrown, so a bad save cannot stop the
/// game.
/// </summary>
public static class ElletecXMLSerializer
{
	/// <summary>
	/// Writes data to folder/fileName. With overwrite false an existing file is left as it is.
	/// A null data writes an empty (nil) root element, which reads back as a new empty list for
	/// list types and as null for other classes.
	/// </summary>
	public static void SerializeToXML<T>(string folder, string fileName, T data, bool overwrite = true)
	{
		string path = Path.Combine(folder, fileName);
		if(!overwrite && File.Exists(path))
		{
			return;
		}

		try
		{
			Directory.CreateDirectory(folder);
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			using(StreamWriter writer = new StreamWriter(path, false, new UTF8Encoding(false)))
			{
				serializer.Serialize(writer, data);
			}
		}
		catch(Exception e)
		{
			Debug.LogError("ElletecXMLSerializer.SerializeToXML - could not write " + path + ": " + e.GetBaseException().Message);
		}
	}

	/// <summary>
	/// Reads folder/fileName back. No file, or a file that cannot be read, gives default(T)
	/// (null for classes).
	/// </summary>
	public static T DeserializeFromXML<T>(string folder, string fileName)
	{
		string path = Path.Combine(folder, fileName);
		if(!File.Exists(path))
		{
			return default(T);
		}

		try
		{
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			using(StreamReader reader = new StreamReader(path))
			{
				return (T)serializer.Deserialize(reader);
			}
		}
		catch(Exception e)
		{
			Debug.LogError("ElletecXMLSerializer.DeserializeFromXML - could not read " + path + ": " + e.GetBaseException().Message);
			return default(T);
		}
	}

	/// <summary>
	/// Deletes folder/fileName; a missing file is not an error.
	/// </summary>
	public static void DestroySerializedXML(string folder, string fileName)
	{
		string path = Path.Combine(folder, fileName);
		try
		{
			if(File.Exists(path))
			{
				File.Delete(path);
			}
		}
		catch(Exception e)
		{
			Debug.LogError("ElletecXMLSerializer.DestroySerializedXML - could not delete " + path + ": " + e.GetBaseException().Message);
		}
	}
}
