// Stand-in for the native download plug-in's NativeDownload (the device's download manager); not the plug-in's code.
//
// The four files that use it spell the statuses three ways; each name they use is here, and
// names of the same state share a value:
//   never downloaded  STATUS_NEVER_DOWNLOADED                                    = 0
//   queued            Queued      = STATUS_QUEUED_BY_OS                          = 1
//   downloading       Downloading = STATUS_IN_PROGRESS                           = 2
//   downloaded        Downloaded  = STATUS_DOWNLOADED                            = 3
//   installing        Installing  = STATUS_INSTALLING                            = 4
//   installed         Installed   = Done = STATUS_INSTALLED = COMPLETE           = 5
//   failed            Failed                                                     = 6
// (Queued/Downloading/Downloaded/Failed/Installing/Installed/Done: AssetBundleManager.cs and
// EpisodeSelectPortrait.cs; STATUS_*: EpisodeSelectScreenManager.cs; COMPLETE:
// SettingsScreenEpisodesSlider.cs.)
//
// A download whose URL is a file: URL or a local path copies that file into the folder
// "Downloads" under Application.persistentDataPath, one step in each frame (Time.frameCount), at
// the rate of a home connection: queued in the frame of StartDownload (progress 0); Downloading one
// frame later (0); then each frame copies BytesPerFrame more (about 1 MB a second at 30 frames a
// second), and the frame that copies the last part makes it Downloaded (1). StartInstall makes a
// downloaded file Installing, and the next frame Installed. Any other URL (no network here), or a
// file that is not there, is Failed one frame after StartDownload. The steps are taken when any
// member is called, as many as frames have passed, so the download goes on while nobody asks. What is
// downloaded is listed in Downloads/index.txt, so it is still there at the next start, as on a
// device; the state belongs to the persistentDataPath folder it was made in.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Trigger.Download
{
    public static class NativeDownload
    {
        public enum Status
        {
            STATUS_NEVER_DOWNLOADED = 0,

            Queued = 1,
            STATUS_QUEUED_BY_OS = 1,

            Downloading = 2,
            STATUS_IN_PROGRESS = 2,

            Downloaded = 3,
            STATUS_DOWNLOADED = 3,

            Installing = 4,
            STATUS_INSTALLING = 4,

            Installed = 5,
            Done = 5,
            STATUS_INSTALLED = 5,
            COMPLETE = 5,

            Failed = 6
        }

        private const long BytesPerFrame = 32 * 1024;
        private const string FolderName = "Downloads";
        private const string IndexName = "index.txt";

        private class Entry
        {
            public string Url;
            public Status Status;
            public string SourcePath;
            public string InstallPath;
            public long Size;
            public long Copied;
        }

        private static readonly Dictionary<string, Entry> _entries = new Dictionary<string, Entry>();
        private static string _folder;
        private static int _lastFrame;

        public static Status GetStatus(string url)
        {
            Entry entry = Find(url);
            return entry == null ? Status.STATUS_NEVER_DOWNLOADED : entry.Status;
        }

        public static float GetProgress(string url)
        {
            Entry entry = Find(url);
            if (entry == null)
            {
                return 0f;
            }
            switch (entry.Status)
            {
                case Status.Downloaded:
                case Status.Installing:
                case Status.Installed:
                    return 1f;
                case Status.Downloading:
                    return entry.Size <= 0 ? 0f : (float)entry.Copied / entry.Size;
                default:
                    return 0f;
            }
        }

        public static string GetInstallPath(string url)
        {
            Entry entry = Find(url);
            if (entry == null || entry.Status < Status.Downloaded || entry.Status > Status.Installed)
            {
                return null;
            }
            return entry.InstallPath;
        }

        public static void StartDownload(string url, string description, string title)
        {
            if (string.IsNullOrEmpty(url))
            {
                return;
            }
            Entry entry = Find(url);
            if (entry != null && entry.Status != Status.Failed)
            {
                Debug.Log("NativeDownload: already downloading or downloaded: " + url);
                return;
            }
            entry = new Entry();
            entry.Url = url;
            entry.Status = Status.Queued;
            entry.SourcePath = LocalPath(url);
            entry.InstallPath = Path.Combine(_folder, InstallName(url));
            _entries[url] = entry;
            Debug.Log("NativeDownload: queued \"" + title + "\" (" + description + "): " + url);
        }

        public static void StartInstall(string url)
        {
            Entry entry = Find(url);
            if (entry != null && entry.Status == Status.Downloaded)
            {
                entry.Status = Status.Installing;
            }
        }

        // Stops an unfinished download (queued, downloading or failed); a finished one stays.
        public static void CancelDownload(string url)
        {
            Entry entry = Find(url);
            if (entry != null && !IsFinished(entry))
            {
                RemovePart(entry);
                _entries.Remove(url);
                Debug.Log("NativeDownload: cancelled " + url);
            }
        }

        // Forgets the download, whatever its status, and deletes its file.
        public static void DeleteDownload(string url)
        {
            Entry entry = Find(url);
            if (entry == null)
            {
                return;
            }
            RemovePart(entry);
            try
            {
                if (File.Exists(entry.InstallPath))
                {
                    File.Delete(entry.InstallPath);
                }
            }
            catch (IOException)
            {
            }
            _entries.Remove(url);
            SaveIndex();
            Debug.Log("NativeDownload: deleted " + url);
        }

        // Stops every unfinished download; finished ones stay.
        public static void ResetSession()
        {
            Sync();
            List<string> urls = new List<string>(_entries.Keys);
            for (int i = 0; i < urls.Count; i++)
            {
                CancelDownload(urls[i]);
            }
        }

        // The real free space of the drive that holds the download folder.
        public static bool IsSpaceAvailable(long bytes)
        {
            Sync();
            try
            {
                Directory.CreateDirectory(_folder);
                return new DriveInfo(_folder).AvailableFreeSpace >= bytes;
            }
            catch (Exception e)
            {
                Debug.LogWarning("NativeDownload: free space unknown: " + e.Message);
                return false;
            }
        }

        // Takes one step for each frame since the last call, until no download is under way.
        private static void Advance()
        {
            int frame = Time.frameCount;
            int steps = frame - _lastFrame;
            _lastFrame = frame;
            for (int i = 0; i < steps && Step(); i++)
            {
            }
        }

        // One frame of the download manager's work: each download moves on by one step. False once
        // none is under way.
        private static bool Step()
        {
            bool changed = false;
            bool underWay = false;
            foreach (Entry entry in new List<Entry>(_entries.Values))
            {
                switch (entry.Status)
                {
                    case Status.Queued:
                        underWay = true;
                        if (entry.SourcePath == null || !File.Exists(entry.SourcePath))
                        {
                            entry.Status = Status.Failed;
                            Debug.Log("NativeDownload: failed " + entry.Url);
                        }
                        else
                        {
                            entry.Status = Status.Downloading;
                            entry.Size = new FileInfo(entry.SourcePath).Length;
                            entry.Copied = 0;
                            RemovePart(entry);
                        }
                        break;
                    case Status.Downloading:
                        underWay = true;
                        CopyPart(entry);
                        if (entry.Status == Status.Downloaded)
                        {
                            changed = true;
                        }
                        break;
                    case Status.Installing:
                        underWay = true;
                        entry.Status = Status.Installed;
                        Debug.Log("NativeDownload: installed " + entry.InstallPath);
                        changed = true;
                        break;
                }
            }
            if (changed)
            {
                SaveIndex();
            }
            return underWay;
        }

        private static void CopyPart(Entry entry)
        {
            string partPath = entry.InstallPath + ".part";
            long chunk = BytesPerFrame;
            try
            {
                Directory.CreateDirectory(_folder);
                using (FileStream source = new FileStream(entry.SourcePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (FileStream part = new FileStream(partPath, FileMode.Append, FileAccess.Write))
                {
                    source.Seek(entry.Copied, SeekOrigin.Begin);
                    byte[] buffer = new byte[chunk];
                    long left = Math.Min(chunk, entry.Size - entry.Copied);
                    while (left > 0)
                    {
                        int read = source.Read(buffer, 0, (int)Math.Min(buffer.Length, left));
                        if (read <= 0)
                        {
                            break;
                        }
                        part.Write(buffer, 0, read);
                        left -= read;
                        entry.Copied += read;
                    }
                }
                if (entry.Copied >= entry.Size)
                {
                    File.Move(partPath, entry.InstallPath, true);
                    entry.Status = Status.Downloaded;
                    Debug.Log("NativeDownload: downloaded " + entry.Url);
                }
            }
            catch (IOException e)
            {
                entry.Status = Status.Failed;
                Debug.Log("NativeDownload: failed " + entry.Url + ": " + e.Message);
            }
        }

        private static bool IsFinished(Entry entry)
        {
            return entry.Status == Status.Downloaded || entry.Status == Status.Installing || entry.Status == Status.Installed;
        }

        private static void RemovePart(Entry entry)
        {
            try
            {
                if (File.Exists(entry.InstallPath + ".part"))
                {
                    File.Delete(entry.InstallPath + ".part");
                }
            }
            catch (IOException)
            {
            }
        }

        private static Entry Find(string url)
        {
            Sync();
            Entry entry;
            if (url != null && _entries.TryGetValue(url, out entry))
            {
                return entry;
            }
            return null;
        }

        // The file that a file: URL or a local path names; null for any other URL.
        private static string LocalPath(string url)
        {
            if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                Uri uri;
                if (Uri.TryCreate(url, UriKind.Absolute, out uri) && uri.IsFile)
                {
                    return uri.LocalPath;
                }
                return url.Substring("file:".Length);
            }
            if (url.Contains("://"))
            {
                return null;
            }
            return Path.GetFullPath(url);
        }

        // The file's own name after a short hash of the URL, so that two URLs never share a file.
        private static string InstallName(string url)
        {
            uint hash = 2166136261;
            foreach (char c in url)
            {
                hash = (hash ^ c) * 16777619;
            }
            string name = url;
            int cut = Math.Max(name.LastIndexOf('/'), name.LastIndexOf('\\'));
            if (cut >= 0)
            {
                name = name.Substring(cut + 1);
            }
            int query = name.IndexOfAny(new char[] { '?', '#' });
            if (query >= 0)
            {
                name = name.Substring(0, query);
            }
            foreach (char bad in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(bad, '_');
            }
            if (name.Length == 0)
            {
                name = "download";
            }
            return hash.ToString("x8") + "_" + name;
        }

        // The state belongs to one persistentDataPath: when it changes (a test's fresh folder),
        // the downloads listed in that folder are read in place of the old ones. Then the steps
        // of the frames since the last call are taken.
        private static void Sync()
        {
            string folder = Path.Combine(Application.persistentDataPath, FolderName);
            if (folder != _folder)
            {
                _folder = folder;
                _lastFrame = Time.frameCount;
                Load();
            }
            Advance();
        }

        private static void Load()
        {
            _entries.Clear();
            string index = Path.Combine(_folder, IndexName);
            if (!File.Exists(index))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(index))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3 || (parts[0] != "installed" && parts[0] != "downloaded") || !File.Exists(parts[2]))
                {
                    continue;
                }
                Entry entry = new Entry();
                entry.Status = parts[0] == "installed" ? Status.Installed : Status.Downloaded;
                entry.Url = parts[1];
                entry.InstallPath = parts[2];
                entry.SourcePath = LocalPath(parts[1]);
                entry.Size = new FileInfo(parts[2]).Length;
                entry.Copied = entry.Size;
                _entries[entry.Url] = entry;
            }
        }

        // Lists the downloaded and installed files (an install that has not ended counts as downloaded).
        private static void SaveIndex()
        {
            List<string> lines = new List<string>();
            foreach (Entry entry in _entries.Values)
            {
                if (IsFinished(entry))
                {
                    string status = entry.Status == Status.Installed ? "installed" : "downloaded";
                    lines.Add(status + "\t" + entry.Url + "\t" + entry.InstallPath);
                }
            }
            try
            {
                Directory.CreateDirectory(_folder);
                File.WriteAllLines(Path.Combine(_folder, IndexName), lines);
            }
            catch (IOException e)
            {
                Debug.LogWarning("NativeDownload: cannot write the download list: " + e.Message);
            }
        }
    }
}
