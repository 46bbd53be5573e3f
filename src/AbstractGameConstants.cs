/*
 * A ScriptableObject asset of named constants stored as text, each tagged with a group and a
 * declared type. Lookups take either a bare name, matched only in group "None", or "group/name".
 * The typed getters parse the stored text and only warn when the declared type or the parse does
 * not fit. The setters only update entries that already exist, and the removal methods rebuild the
 * backing arrays from lists.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class AbstractGameConstants : ScriptableObject
{
	[System.Serializable()]
	public class GameConstantData
	{
		public enum DataType {Int, Float, String}
		
		public string group = "None";
		public string name = "New Value";
		public string value = string.Empty;
		public DataType type = DataType.String;
	}
	
	public string[] groupNames = new string[] {"None"};
	public GameConstantData[] gameConstantDataArray = new GameConstantData[0];
	
	public string GetData(string dataName)
	{
		var gameConstantData = GetConstantData(dataName);
		if (gameConstantData == null)
		{
			// A null, empty or unknown name throws, unlike a type mismatch or a parse failure,
			// which only log a warning.
			throw new System.Exception("No Data Found: " + dataName);
		}
		
		if (gameConstantData.type != GameConstantData.DataType.String)
		{
			Debug.LogWarning("Original Data not String.");
		}
		return gameConstantData.value;
	}
	
	public int GetDataAsInt(string dataName)
	{
		var gameConstantData = GetConstantData(dataName);
		if (gameConstantData == null)
		{
			throw new System.Exception("No Data Found: " + dataName);
		}
		
		if (gameConstantData.type != GameConstantData.DataType.Int)
		{
			Debug.LogWarning("Original Data not Integer.");
		}
		
		int intValue = 0;
		// TryParse leaves 0 on failure, so stored text such as "abc" returns 0 after the warning.
		if (!int.TryParse(gameConstantData.value, out intValue))
		{
			Debug.LogWarning("Data is not parsable by int, returning default value.");
		}
		return intValue;
	}
	
	public float GetDataAsFloat(string dataName)
	{
		var gameConstantData = GetConstantData(dataName);
		if (gameConstantData == null)
		{
			throw new System.Exception("No Data Found: " + dataName);
		}
		
		if (gameConstantData.type != GameConstantData.DataType.Float)
		{
			Debug.LogWarning("Original Data not Float.");
		}
		
		float floatValue = 0;
		// Same fallback as the int getter: unparsable text returns 0.
		if (!float.TryParse(gameConstantData.value, out floatValue))
		{
			Debug.LogWarning("Data is not parsable by int, returning default value.");
		}
		return floatValue;
	}
	
	public void RemoveData(GameConstantData gameConstantData)
	{
		List<GameConstantData> currentList = new List<GameConstantData>(gameConstantDataArray);
		
		if (currentList.Contains(gameConstantData))
		{
			// GameConstantData does not override Equals, so the entry is matched by reference and
			// only its first occurrence is removed.
			currentList.Remove(gameConstantData);
		}
		gameConstantDataArray = currentList.ToArray();
	}
	
	public void RemoveGroup(string groupName)
	{
		List<string> currentGroupNames = new List<string>(groupNames);
		// Only the first matching group name is removed; every entry in that group is then dropped
		// below.
		currentGroupNames.Remove(groupName);
		groupNames = currentGroupNames.ToArray();
		
		List<GameConstantData> currentList = new List<GameConstantData>(gameConstantDataArray);
		for (int i = 0; i < currentList.Count; ++i)
		{
			if (currentList[i].group == groupName)
			{
				currentList.RemoveAt(i);
				// Stepping back keeps the element that shifted into slot i after RemoveAt from
				// being skipped.
				--i;
			}
		}
		
		gameConstantDataArray = currentList.ToArray();
	}
	
	
	public void SetData(string dataName, int dataValue)
	{
		SetData(dataName, GameConstantData.DataType.Int, dataValue.ToString());
	}
	
	public void SetData(string dataName, float dataValue)
	{
		SetData(dataName, GameConstantData.DataType.Float, dataValue.ToString());
	}
	
	public void SetData(string dataName, string dataValue)
	{
		SetData(dataName, GameConstantData.DataType.String, dataValue.ToString());
	}
	
	/// <summary>
	/// Matches on name alone, ignoring group, so the first entry with that name in any group gets
	/// the new type and value; an unknown name changes nothing and adds no entry.
	/// </summary>
	private void SetData(string dataName, GameConstantData.DataType dataType, string dataValue)
	{
		for (int i = 0; i < gameConstantDataArray.Length; ++i)
		{
			if (gameConstantDataArray[i].name == dataName)
			{
				gameConstantDataArray[i].type = dataType;
				gameConstantDataArray[i].value = dataValue;
				break;
			}
		}
	}
	
	private GameConstantData GetConstantData(string dataName)
	{
		if (dataName == null || dataName.Length == 0)
		{
			return null;
		}
		
		// "ui/title" splits into group "ui" and name "title"; for "a/b/c" only "a" and "b" are
		// used; a name without a slash is matched only in group "None".
		string[] splitData = dataName.Split("/".ToCharArray());
		
		
		for (int i = 0; i < gameConstantDataArray.Length; ++i)
		{
			
			if ((splitData.Length > 1 && gameConstantDataArray[i].group == splitData[0] && gameConstantDataArray[i].name == splitData[1]) ||
				splitData.Length == 1 && gameConstantDataArray[i].group == "None"  && gameConstantDataArray[i].name == dataName)
			{
				return gameConstantDataArray[i];
			}
		}
		
		return null;
	}
}
