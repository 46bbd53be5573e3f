/*
 * Picks downloaded asset bundles for episodes 2 to 8 from a manifest of per-episode, per-revision
 * URLs. Awake reads the built-in manifest, then a cached copy from PlayerPrefs, then fetches one
 * over the network; each later parse that yields entries replaces the static file list. URL
 * lookups prefer a revision whose download is done, and bundles are opened from the install path
 * once per episode and kept in a static cache. Scene loads and the CurrentEpisode property both
 * fill that cache; pausing logs an event when downloads are still running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.XPath;
using Trigger.Download;
using UnityEngine;

public class AssetBundleManager : MonoBehaviour
{
    private const string ManifestUrl = "https://manifest.example/go/76/android?format=json";
    private const string TargetPlatform = "android";

    public const string Episode2 = "episode2";
    public const string Episode3 = "episode3";
    public const string Episode4 = "episode4";
    public const string Episode5 = "episode5";
    public const string Episode6 = "episode6";
    public const string Episode7 = "episode7";
    public const string Episode8 = "episode8";

    public TextAsset BuiltinManifest;

    /// <summary>
    /// Keyed by episode id; an entry is added only after a completed download is opened, and is
    /// never removed.
    /// </summary>
    private static readonly Dictionary<string, AssetBundle> LoadedAssetBundles = new Dictionary<string, AssetBundle>();

    /// <summary>
    /// Starts empty; Awake treats a non-empty array as already set up.
    /// </summary>
    private static EpisodeFile[] _files = new EpisodeFile[0];
    
    private class EpisodeFile
    {
        public EpisodeFile(string episodeId, int revision, string url)
        {
            EpisodeId = episodeId;
            Revision = revision;
            Url = url;
        }

        public string EpisodeId { get; private set; }
        public int Revision { get; private set; }
        public string Url { get; private set; }
    }

    /// <summary>
    /// Returns null when the episode number has no id or its bundle is not yet downloaded.
    /// </summary>
    public static AssetBundle CurrentEpisode
    {
        get
        {
            var episodeId = GetEpisodeId(PersistentData.currentComicEpisodeID);

            AssetBundle assetBundle;

            if (LoadedAssetBundles.TryGetValue(episodeId, out assetBundle))
            {
                return assetBundle;
            }

            LoadAssetBundle(episodeId);

            if (LoadedAssetBundles.TryGetValue(episodeId, out assetBundle))
            {
                return assetBundle;
            }

            return null;
        }
    }

    /// <summary>
    /// Reads configuration.endpoints and keeps keys of the form platform-episode-vN for this
    /// platform.
    /// </summary>
    private static void ParseManifest(string manifest)
    {
        var files = new List<EpisodeFile>();

        var reader = new JSON();
        reader.serialized = manifest;
        var json = reader.ToJSON("configuration").ToJSON("endpoints");
        foreach (var field in (Dictionary<string, object>) json.fields)
        {
            // Key "android-episode3-v4" gives platform "android", id "episode3" and revision 4;
            // ids containing a hyphen give more than three parts and are skipped.
            var key = field.Key.Split('-');

            if (key.Length != 3)
            {
                continue;
            }

            var platform = key[0];
            var episodeId = key[1];
            var revision = key[2];

            if (!platform.Equals(TargetPlatform) ||
                string.IsNullOrEmpty(episodeId) ||
                !revision.StartsWith("v"))
            {
                continue;
            }

            var number = -1;
            if(!int.TryParse(key[2].Substring("v".Length), out number))
            {
                continue;
            }

            var url = json.ToString(field.Key).Trim();

            files.Add(new EpisodeFile(episodeId, number, url));
        }

        // A manifest with no usable entries leaves the previous list in place.
        if (files.Count > 0)
        {
            _files = files.ToArray();
        }
    }

    /// <summary>
    /// With revisions 3, 2 and 1 where only 2 is downloaded, the URL for revision 2 is returned;
    /// with none downloaded, revision 3.
    /// </summary>
    public static string GetUrlForEpisodeId(string episodeId)
    {
        // Viable episode files are those with the correct episode ID, ordered by descending revision
        var viableFiles =
            _files.Where(e => e.EpisodeId.Equals(episodeId))
                .OrderByDescending(e => e.Revision);

        // Prefer downloaded episode files, otherwise the first viable episode if there is one
        var file =
            viableFiles.FirstOrDefault(e => NativeDownload.GetStatus(e.Url) == NativeDownload.Status.Done) ??
            viableFiles.FirstOrDefault();

        if (file != null)
        {
            return file.Url;
        }

        return null;
    }
    
    public static string GetUpdateUrlForEpisodeId(string episodeId)
    {
        // Viable episode files are those with the correct episode ID, ordered by descending revision
        var viableFiles =
            _files.Where(e => e.EpisodeId.Equals(episodeId))
                .OrderByDescending(e => e.Revision);

        // Return the preferred download episode files if it is newer than the first viable episode file
        var file =
            viableFiles.FirstOrDefault(e => NativeDownload.GetStatus(e.Url) == NativeDownload.Status.Done) ??
            viableFiles.FirstOrDefault();

        // Gives the newest URL only when the chosen file is not the newest: with revision 2
        // downloaded and 3 available it returns 3's URL; with 3 downloaded or nothing downloaded
        // it returns null.
        if (file != null && file != viableFiles.First())
        {
            return viableFiles.First().Url;
        }

        return null;
    }
	
	/// <summary>
	/// Runs its setup only for the first instance, since later instances see a filled list.
	/// </summary>
	protected void Awake() 
	{
        if (_files.Length > 0)
        {
            // Already initialized
            return;
        }

	    ParseManifest(BuiltinManifest.text);

        var manifest = PlayerPrefs.GetString("EpisodeDownloadManifest");
        if (!string.IsNullOrEmpty(manifest)) 
        {
            ParseManifest(manifest);
        }

        // Parse order means a network manifest overrides the cached one, which overrides the
        // built-in one.
        StartCoroutine(Coroutine_LoadManifest(ManifestUrl));
	}

	private IEnumerator Coroutine_LoadManifest(string url)
	{
		Debug.Log("Fetching manifest [" + url + "]");
		var www = new WWW(url);
		yield return www;

		if (string.IsNullOrEmpty(www.error))
		{
            ParseManifest(www.text);

            // Cached only when the download succeeded, for the next launch.
            PlayerPrefs.SetString("EpisodeDownloadManifest", www.text);
        }
		else
		{
			Debug.LogError("Manifest download error: " + www.error);
		}
	}


	/// <summary>
	/// Levels 2 to 5 and 7 to 10 both map to episodes 2 to 5; other levels load nothing.
	/// </summary>
	protected void OnLevelWasLoaded(int level)
	{
	    var episodeId = GetEpisodeIdForLevel(level);

        if (!string.IsNullOrEmpty(episodeId))
        {
            LoadAssetBundle(episodeId);
        }
	}

    /// <summary>
    /// Does nothing if already loaded, if no URL is known, or if that URL's download is not done.
    /// </summary>
    private static void LoadAssetBundle(string episodeId)
    {
        if (LoadedAssetBundles.ContainsKey(episodeId))
        {
            return;
        }

        var url = GetUrlForEpisodeId(episodeId);

        if (string.IsNullOrEmpty(url))
        {
            return;
        }

        if (NativeDownload.GetStatus(url) != NativeDownload.Status.Done)
        {
            return;
        }

        var path = NativeDownload.GetInstallPath(url);

        LoadedAssetBundles.Add(episodeId, AssetBundle.CreateFromFile(path));
    }

    /// <summary>
    /// Only on pause: logs an event if any episode URL is queued or downloading.
    /// </summary>
    protected void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            var allEpisodes = new[] {Episode2, Episode3, Episode4, Episode5, Episode6, Episode7, Episode8};
            var allUrls = from episodeId in allEpisodes select GetUrlForEpisodeId(episodeId) into url where !string.IsNullOrEmpty(url) select url;

            var allStatus = allUrls.Select(url => NativeDownload.GetStatus(url));
            var isDownloading = allStatus.Any(
                status => status == NativeDownload.Status.Downloading ||
                          status == NativeDownload.Status.Queued);

            if (isDownloading)
            {
                ElletecFlurryManager.logEvent("Download_Background");
            }
        }
    }

    /// <summary>
    /// Numbers without an episode id count as installed; a known episode with no URL counts as not
    /// installed.
    /// </summary>
    public static bool IsEpisodeInstalled(int episodeNumber)
    {
        var episodeId = GetEpisodeId(episodeNumber);

        if (string.IsNullOrEmpty(episodeId))
        {
            return true;
        }

        var url = GetUrlForEpisodeId(episodeId);

        if (string.IsNullOrEmpty(url))
        {
            return false;
        }

        var status = NativeDownload.GetStatus(url);

        return status == NativeDownload.Status.Done;
    }

    private static string GetEpisodeId(int episodeNumber)
    {
        switch (episodeNumber)
        {
            case 2: return Episode2;
            case 3: return Episode3;
            case 4: return Episode4;
            case 5: return Episode5;
            case 6: return Episode6;
            case 7: return Episode7;
            case 8: return Episode8;
        }

        return string.Empty;
    }

    private static string GetEpisodeIdForLevel(int level)
    {
        switch (level)
        {
            case 2: return Episode2;
            case 3: return Episode3;
            case 4: return Episode4;
            case 5: return Episode5;

            case 7: return Episode2;
            case 8: return Episode3;
            case 9: return Episode4;
            case 10: return Episode5;
        }

        return null;
    }
}
