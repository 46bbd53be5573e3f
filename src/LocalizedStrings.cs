using UnityEngine;

/// <summary>
/// Provides the resource folder paths for localized and general assets.
/// 
/// A short explanation of the static variables:
/// - Localized source stores the resource folder path for the currently selected language.
/// - General source stores the resource folder path from where every other resource will be loaded.
/// - Languages is the enum of all the supported languages.
/// </summary>



public class LocalizedStrings : BaseMono 
{

	/// <summary>
	/// Only English is listed; any stored code outside this enum makes Enum.Parse throw during
	/// static setup.
	/// </summary>
	public enum Languages
	{
		en,
	}
		
	private const string generalSource = "General/";
	private const string english = "LanguageAssets/english/";
	const string playerPrefsKey = "localization";
	private const string playerPrefsDefaultValue = "en";
	
	private static readonly string localizedSource;
		
		/// <summary>
		/// Runs once per domain, so a language change in PlayerPrefs is not seen until the next
		/// start.
		/// </summary>
		static LocalizedStrings()
		{		
			string currentLanguageString = PlayerPrefs.GetString(playerPrefsKey, playerPrefsDefaultValue);
			Languages currentLanguage = (Languages)System.Enum.Parse(typeof(Languages), currentLanguageString);
			
			switch(currentLanguage)
			{
				case Languages.en: localizedSource = english; break;
				// Not reachable with the single enum value, but falls back to the general folder.
				default: localizedSource = generalSource; break;
			}
		}
	
	public static string LocalizedSource
	{
		get
		{
			return localizedSource;
		}
	}

	public static string GeneralSource
	{
		get
		{
			return generalSource;
		}
	}
}
