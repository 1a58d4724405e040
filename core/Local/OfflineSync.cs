/*
 * Keeps marked sources available offline and drives the downloads behind that. OfflineSync saves
 * each marked source's JSON in the settings under the signed-in user and rebuilds models and
 * tracks from it. On the main thread, OfflineSyncCoordinator decides whether a run may go on. It
 * refetches every page, then downloads waiting tracks one at a time through OfflineAudio into
 * OfflineStorage's provider. Each step's callback calls Coordinator.Update again, and the busy
 * flag keeps a second step from starting while one is outstanding.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using Hyena;
using Selbevio.Data;
using Selbevio.Data.API;
using Selbevio.Data.Models;
using Selbevio.MobileCarrier;

namespace Selbevio.Local
{
	// Offline sync: the sources the user marked (each kept with the service's answer for it, per user,
	// in the settings), served from the device while offline; the coordinator runs the UI process's
	// sync runs, the audio store downloads each track's audio into the file storage.
	public class OfflineSync
	{
		/// <summary>
		/// One synced source. Key, Json and Loaded are serialized into the settings; Model and
		/// Tracks are rebuilt from Json by Read on every load.
		/// </summary>
		internal class Entry
		{
			public string Key { get; set; }
			public string Json { get; set; }
			/// <summary>
			/// False while Json is still the stub written by SetSynced; until SetPage runs, Tracks
			/// is empty.
			/// </summary>
			public bool Loaded { get; set; }
			[System.Text.Json.Serialization.JsonIgnore]
			public Source Model { get; set; }
			[System.Text.Json.Serialization.JsonIgnore]
			public List<Track> Tracks { get; set; }
		}

		/// <summary>
		/// Shared with the coordinator, which walks it directly; order is the order the sources
		/// were marked.
		/// </summary>
		internal readonly List<Entry> entries = new List<Entry> ();
		/// <summary>
		/// Settings key of the user whose entries are loaded, or null; LoadEntries compares against
		/// it to avoid rereading.
		/// </summary>
		string owner;

		public OfflineSync (OfflineAudio audio)
		{
			Audio = audio;
			// The coordinator shares this object's entries and is driven from the handlers wired
			// in Start.
			Coordinator = new OfflineSyncCoordinator (this);
			Coordinator.SyncStateChanged += OnSyncCoordinatorStateChanged;
			// Started once the process's session is in place.
			Future.ScheduleOnce (TimeSpan.Zero, Start, ThreadAssist.ProxyToMain);
		}

		public OfflineAudio Audio { get; private set; }
		public OfflineSyncCoordinator Coordinator { get; private set; }

		// Raised on the main thread when a source was marked or unmarked.
		public event Action SourcesChanged;

		public IList<Source> Sources {
			// A new list on each call; changing it does not touch the entries.
			get { return entries.Select (e => e.Model).ToList (); }
		}

		void Start ()
		{
			// Without a session, or in the background process, no handlers are attached, so
			// nothing here drives the coordinator.
			if (Session.Implementation == null || Session.IsInBackgroundProcess)
				return;
			Session.SessionStatusChanged += (o, e) => Coordinator.Update ();
			Session.Settings.PropertyChanged += (o, e) => {
				if (e.PropertyName == "EnableAutoSyncing" || e.PropertyName == "ManualOffline")
					ThreadAssist.ProxyToMain (Coordinator.Update);
			};
			Audio.Storage.StateChanged += (o, e) => ThreadAssist.ProxyToMain (Coordinator.Update);
			// Controller changes reach the coordinator only once this wiring has run.
			Coordinator.Controller.Updated += Coordinator.OnControllerUpdated;
			Coordinator.Update ();
		}

		string Setting {
			// Example: a user with key u1 keeps entries under SyncedSources/u1. CurrentUser must
			// be non-null here.
			get { return "SyncedSources/" + Session.CurrentUser.ObjectKey; }
		}

		// The signed-in user's sources, read when the user changes.
		internal void LoadEntries ()
		{
			var user = Session.CurrentUser == null ? null : Setting;
			// Same user, or still no user: the entries and their in-memory IsSyncing flags are
			// kept as they are.
			if (user == owner)
				return;
			owner = user;
			entries.Clear ();
			if (user != null)
				try {
					// A missing setting reads as an empty list.
					entries.AddRange (JsonSerializer.Deserialize<List<Entry>> (Session.Settings.Get<string> (user, null) ?? "[]"));
				} catch (JsonException e) {
					Log.Error ("OfflineSync", e, "Unreadable synced sources");
				}
			foreach (var entry in entries)
				Read (entry);
			OnSourcesChanged ();
		}

		void Save ()
		{
			// Nothing is written while no user's entries are loaded.
			if (owner != null)
				Session.Settings.Set (owner, JsonSerializer.Serialize (entries));
		}

		static void Read (Entry entry)
		{
			List<Track> tracks;
			entry.Model = Parse (entry, out tracks);
			entry.Tracks = tracks;
		}

		static Source Parse (Entry entry, out List<Track> tracks)
		{
			var e = JsonDocument.Parse (entry.Json).RootElement;
			var source = ModelReader.Source (e);
			// An unloaded stub yields no tracks. A loaded album takes its tracks from the album
			// model, and a track is its own only track. Other sources read the page's tracks
			// array.
			tracks = !entry.Loaded ? new List<Track> () : source is Album ? ((Album)source).Tracks.ToList ()
				: source is Track ? new List<Track> { (Track)source } : e.List ("tracks", ModelReader.Track).ToList ();
			return source;
		}

		internal void SetPage (Entry entry, string json)
		{
			var old = entry.Model;
			entry.Json = json;
			entry.Loaded = true;
			Read (entry);
			// The new model replaces the old one, so its syncing flag is carried over; a page
			// refreshed mid-run still shows as syncing.
			entry.Model.IsSyncing = old.IsSyncing;
			Save ();
			OnSourcesChanged ();
		}

		Entry Find (ObjectKey key)
		{
			// Keys compare as strings, because Entry.Key is kept as a string to survive JSON.
			return entries.FirstOrDefault (e => e.Key == key.ToString ());
		}

		public virtual bool IsSynced (Source source)
		{
			// A track counts as synced when its audio file exists, whether or not it was marked;
			// other sources count once marked.
			if (source is Track)
				return OfflineAudio.FindFile (source.ObjectKey) != null;
			return Find (source.ObjectKey) != null;
		}

		public virtual void SetSynced (Source source, bool synced)
		{
			// Returns when signed out or already in the requested state, so marking a track that
			// already has a file does nothing.
			if (Session.CurrentUser == null || IsSynced (source) == synced)
				return;
			// Makes sure the entries belong to the current user before they are changed and saved.
			LoadEntries ();
			if (synced) {
				// The stub holds only what the model at hand knows, with type lowercased (for
				// example album), so the source can be listed before its page arrives.
				var entry = new Entry { Key = source.ObjectKey, Json = JsonSerializer.Serialize (new {
					key = source.ObjectKey.ToString (), type = source.Type.ToString ().ToLowerInvariant (), name = source.Name,
					icon = source.IconUri == null ? null : source.IconUri.ToString (), canStream = source.CanStream, @explicit = source.IsExplicit, artist = (source as Album)?.ArtistName,
					owner = (source as Playlist)?.OwnerName, length = (source as Album)?.Length ?? (source as Playlist)?.Length }) };
				Read (entry);
				entries.Add (entry);
				// The page (the text) comes at once, the audio when the rules let a run start.
				Session.WebService.GetSourceJson (entry.Key, result => ThreadAssist.ProxyToMain (() => {
					// The page applies only if the entry is still marked and nothing loaded it
					// meanwhile; either way the coordinator re-evaluates.
					if (result.IsSuccess && !entry.Loaded && entries.Contains (entry))
						SetPage (entry, result.Result);
					Coordinator.Update ();
				}));
			} else {
				var entry = Find (source.ObjectKey);
				// Removing first means the kept set below holds only the remaining sources'
				// tracks.
				entries.Remove (entry);
				// Example: unmarking an album whose track t1 is also on a synced playlist keeps
				// t1's file. Its other tracks are stopped and deleted.
				var kept = new HashSet<string> (entries.SelectMany (e => e.Tracks).Select (t => t.ObjectKey.ToString ()));
				foreach (var track in entry.Tracks.Where (t => !kept.Contains (t.ObjectKey)))
					Coordinator.Forget (track.ObjectKey);
			}
			Save ();
			OnSourcesChanged ();
			Coordinator.Update ();
		}

		// While offline, a synced source's page as last synced; its tracks without a file are not available.
		public SourcePage GetPage (string key)
		{
			// Parses fresh models on each call, so setting CanStream below never touches the
			// entries' models.
			var entry = Find ((ObjectKey)key);
			if (entry == null || !entry.Loaded)
				return null;
			List<Track> tracks;
			var source = Parse (entry, out tracks);
			foreach (var track in tracks)
				track.CanStream = OfflineAudio.FindFile (track.ObjectKey) != null;
			return new SourcePage { Source = source, Tracks = new ListModel<Track> (tracks) };
		}

		void OnSourcesChanged ()
		{
			var handler = SourcesChanged;
			if (handler != null)
				handler ();
		}

		/// <summary>
		/// Called on every coordinator state change with the old and new state; does nothing here.
		/// </summary>
		protected virtual void OnSyncCoordinatorStateChanged (OfflineSyncCoordinator.SyncState oldstate, OfflineSyncCoordinator.SyncState newstate)
		{
		}
	}

	public class OfflineSyncController
	{
		public event Action Updated;

		public bool ManualSyncMode { get; private set; }

		public void SetManualSyncMode (bool manual)
		{
			// Assigns and notifies even when the mode is unchanged, so each call leads to an
			// Update.
			ManualSyncMode = manual;
			var handler = Updated;
			if (handler != null)
				handler ();
		}
	}

	// Why no sync runs while songs wait.
	public enum SyncBlock { None, SignedOut, User, Offline, NoStorage, LowSpace, AutoSyncOff, WiFiNeeded }

	// A run (Done, Running while the sources' pages are fetched again, Syncing while their tracks'
	// audio is downloaded, UltimateDone, Done) starts when songs wait and the rules allow it: signed
	// in, online, storage there with room, not paused by the user, and auto-sync's network rule (or
	// the manual sync mode). Everything here runs on the main thread.
	public class OfflineSyncCoordinator : INotifyPropertyChanged
	{
		/// <summary>
		/// Paused marks the retry wait, and PausedByUser and PausedBySystem mark blocks. Done,
		/// Cancelled and UltimateDone mean no run is in progress (see InRun).
		/// </summary>
		public enum SyncState { Done, Running, Syncing, Paused, PausedByUser, PausedBySystem, Cancelled, UltimateDone }

		/// <summary>
		/// Wait after a network error or a download failure that may succeed later.
		/// </summary>
		static readonly TimeSpan RetryDelay = TimeSpan.FromSeconds (30);

		readonly OfflineSync sync;
		/// <summary>
		/// Entries whose pages are fetched again at the start of a run, before any download.
		/// </summary>
		readonly Queue<OfflineSync.Entry> refresh = new Queue<OfflineSync.Entry> ();
		/// <summary>
		/// Track keys that failed for good in this run; Waiting skips them, and a new run clears
		/// them.
		/// </summary>
		readonly HashSet<string> failed = new HashSet<string> ();
		SyncState state;
		/// <summary>
		/// run_done counts tracks downloaded in the current run, for Progress.
		/// </summary>
		int progress, run_done;
		Source current_source;
		/// <summary>
		/// busy is set while a fetch or download is outstanding. user_paused is set when manual
		/// mode is turned off mid-run. retry_due is set while the retry delay runs.
		/// </summary>
		bool busy, user_paused, retry_due;
		/// <summary>
		/// Key of the track being downloaded, so Forget can tell whether to cancel.
		/// </summary>
		string downloading;

		internal OfflineSyncCoordinator (OfflineSync sync)
		{
			this.sync = sync;
			Controller = new OfflineSyncController ();
		}

		public event PropertyChangedEventHandler PropertyChanged;
		public event Action<SyncState, SyncState> SyncStateChanged;

		public OfflineSyncController Controller { get; private set; }
		public SyncBlock Block { get; private set; }
		public int WaitingCount { get; private set; }
		public int FailedCount { get { return failed.Count; } }

		public int SyncedCount {
			// Counts distinct track keys that have a file, so a track on two sources counts once.
			get { return sync.entries.SelectMany (e => e.Tracks).Select (t => t.ObjectKey).Distinct ().Count (k => OfflineAudio.FindFile (k) != null); }
		}

		public SyncState State {
			get { return state; }
			protected set {
				if (state == value)
					return;
				var old = state;
				state = value;
				// Listeners get the old and new state before PropertyChanged is raised.
				var handler = SyncStateChanged;
				if (handler != null)
					handler (old, value);
				OnPropertyChanged ("State");
			}
		}

		// 0 to 100; 100 when the run is complete.
		public int Progress {
			get { return progress; }
			protected set {
				if (progress == value)
					return;
				progress = value;
				OnPropertyChanged ("Progress");
			}
		}

		public Source CurrentSource {
			get { return current_source; }
			protected set {
				if (current_source == value)
					return;
				current_source = value;
				OnPropertyChanged ("CurrentSource");
			}
		}

		bool InRun {
			get { return state != SyncState.Done && state != SyncState.Cancelled && state != SyncState.UltimateDone; }
		}

		internal void OnControllerUpdated ()
		{
			// Turning manual mode on clears a user pause and a pending retry; turning it off
			// during a run counts as the user pausing.
			if (Controller.ManualSyncMode)
				user_paused = retry_due = false;
			else if (InRun)
				user_paused = true;
			Update ();
		}

		SyncBlock FindBlock ()
		{
			var storage = sync.Audio.Storage;
			// Refreshes the low-space flag first; that may raise StateChanged and lead to another
			// Update.
			storage.CheckStorageSpace (false);
			// The first check that applies wins. Example: signed in, online, storage fine, not
			// paused, manual mode off, and WiFiOnly while off Wi-Fi gives WiFiNeeded.
			if (!Session.IsAuthenticated)
				return SyncBlock.SignedOut;
			if (Session.ManualOffline)
				return SyncBlock.Offline;
			if (!storage.IsAvailable)
				return SyncBlock.NoStorage;
			if (storage.IsLowOnSpace)
				return SyncBlock.LowSpace;
			if (user_paused)
				return SyncBlock.User;
			// Manual mode skips the auto-sync rule but none of the checks above.
			if (Controller.ManualSyncMode)
				return SyncBlock.None;
			var rule = Session.EnableAutoSyncing;
			if (rule == AutoSyncSetting.Never)
				return SyncBlock.AutoSyncOff;
			return rule == AutoSyncSetting.WiFiOnly && !MobileCarrierHelper.OnWiFi ? SyncBlock.WiFiNeeded : SyncBlock.None;
		}

		// The tracks still to download, with their sources.
		List<KeyValuePair<OfflineSync.Entry, Track>> Waiting ()
		{
			var seen = new HashSet<string> ();
			// Each track key appears once, paired with the first source listing it. Tracks that
			// cannot stream, or that failed this run, are left out.
			return sync.entries.SelectMany (e => e.Tracks.Select (t => new KeyValuePair<OfflineSync.Entry, Track> (e, t)))
				.Where (p => p.Value.CanStream && !failed.Contains (p.Value.ObjectKey) && seen.Add (p.Value.ObjectKey)
					&& OfflineAudio.FindFile (p.Value.ObjectKey) == null).ToList ();
		}

		// Takes the next step of the run, or pauses or ends it; a step's end calls it again.
		public void Update ()
		{
			if (Session.Implementation == null || Session.IsInBackgroundProcess)
				return;
			// Entries are reloaded before the busy check, so a user change is noticed even
			// mid-step.
			sync.LoadEntries ();
			// A step is outstanding, and its callback will call Update again.
			if (busy)
				return;
			var waiting = Waiting ();
			// Unloaded pages count as work even when no track waits.
			bool work = waiting.Count > 0 || sync.entries.Any (e => !e.Loaded);
			Block = FindBlock ();
			// Each unloaded source adds its Length, or at least 1. Example: 3 waiting tracks and
			// an unloaded album of Length 12 give 15.
			WaitingCount = waiting.Count + (int)sync.entries.Where (e => !e.Loaded).Sum (e => Math.Max (1, (e.Model as Album)?.Length ?? (e.Model as Playlist)?.Length ?? 1));
			// Signing out cancels a run in progress and then ends at Done, so listeners see
			// Cancelled, then Done.
			if (Block == SyncBlock.SignedOut) {
				user_paused = false;
				if (InRun)
					State = SyncState.Cancelled;
				refresh.Clear ();
				Finish (SyncState.Done);
			} else if (!work) {
				refresh.Clear ();
				if (InRun) {
					Progress = 100;
					State = SyncState.UltimateDone;
					Session.Settings.Set ("LastSyncCheckTimestamp", DateTime.UtcNow.Ticks);
				}
				Finish (SyncState.Done);
				// Manual mode lasts one run. Turning it off raises Updated, whose Update then
				// finds nothing to do.
				if (Controller.ManualSyncMode)
					Controller.SetManualSyncMode (false);
			} else if (Block != SyncBlock.None) {
				if (InRun)
					State = Block == SyncBlock.User ? SyncState.PausedByUser : SyncState.PausedBySystem;
				// Finish keeps the current state, so a block outside a run leaves the state
				// unchanged.
				Finish (state);
			} else if (retry_due) {
				// During the retry delay the run sits at Paused, and Block is announced again.
				State = SyncState.Paused;
				OnPropertyChanged ("Block");
			} else {
				// A new run clears failures and progress, queues every entry's page for
				// refetching, and enters Running.
				if (!InRun) {
					failed.Clear ();
					run_done = 0;
					Progress = 0;
					foreach (var entry in sync.entries)
						refresh.Enqueue (entry);
					State = SyncState.Running;
				}
				// Pages go first, one per Update, and then tracks are downloaded one at a time.
				if (refresh.Count > 0)
					FetchPage (refresh.Dequeue ());
				else
					Download (waiting [0]);
			}
		}

		void Finish (SyncState end)
		{
			// Clears every source's syncing mark and the current source.
			foreach (var entry in sync.entries)
				entry.Model.IsSyncing = false;
			CurrentSource = null;
			State = end;
			OnPropertyChanged ("Block");
		}

		void FetchPage (OfflineSync.Entry entry)
		{
			busy = true;
			entry.Model.IsSyncing = true;
			CurrentSource = entry.Model;
			// A network error starts the retry wait. Other failures move on and leave that entry's
			// old page in place.
			Session.WebService.GetSourceJson (entry.Key, result => ThreadAssist.ProxyToMain (() => {
				busy = false;
				// An entry unmarked meanwhile is not written back.
				if (result.IsSuccess && sync.entries.Contains (entry))
					sync.SetPage (entry, result.Result);
				else if (!result.IsSuccess && result.Error.Code == WebService.NetworkError)
					Retry ();
				Update ();
			}));
		}

		void Download (KeyValuePair<OfflineSync.Entry, Track> item)
		{
			busy = true;
			State = SyncState.Syncing;
			var source = item.Key.Model;
			foreach (var entry in sync.entries)
				entry.Model.IsSyncing = entry.Model == source;
			CurrentSource = source;
			// Example: 4 done this run and 12 waiting give 4*100/16 = 25. The divisor is at least
			// 1, since this track is waiting.
			Progress = run_done * 100 / (run_done + WaitingCount);
			downloading = item.Value.ObjectKey;
			sync.Audio.Download (item.Value.ObjectKey, (ok, tryAgain) => {
				busy = false;
				downloading = null;
				// Success counts toward progress, and a retryable failure starts the retry wait.
				// Any other failure excludes the track until the next run.
				if (ok)
					run_done++;
				else if (tryAgain)
					Retry ();
				else
					failed.Add (item.Value.ObjectKey);
				ShowSourceProgress (item.Key);
				Update ();
			});
		}

		static void ShowSourceProgress (OfflineSync.Entry entry)
		{
			var tracks = entry.Tracks.Where (t => t.CanStream).ToList ();
			// Share of the source's streamable tracks that have files. Example: 3 of 8 gives 37,
			// and a source with none gives 100.
			entry.Model.SyncProgress = tracks.Count == 0 ? 100 : tracks.Count (t => OfflineAudio.FindFile (t.ObjectKey) != null) * 100 / tracks.Count;
		}

		void Retry ()
		{
			retry_due = true;
			// After the delay the flag clears and the run is re-evaluated on the main thread.
			Future.ScheduleOnce (RetryDelay, () => {
				retry_due = false;
				Update ();
			}, ThreadAssist.ProxyToMain);
		}

		// A track no synced source holds any more: its download stops and its file goes.
		internal void Forget (ObjectKey track)
		{
			// Stops the current download only when it is this track.
			if (downloading == track.ToString ())
				sync.Audio.Cancel ();
			// Removes the file from every store that holds one.
			OfflineAudio.Delete (track);
		}

		void OnPropertyChanged (string name)
		{
			var handler = PropertyChanged;
			if (handler != null)
				handler (this, new PropertyChangedEventArgs (name));
		}
	}

	public class AudioDownloadInfo
	{
		public AudioDownloadInfo (ObjectKey trackKey, long playbackKeyVersion, Uri trackUri)
		{
			TrackKey = trackKey;
			PlaybackKeyVersion = playbackKeyVersion;
			TrackUri = trackUri;
		}

		public ObjectKey TrackKey { get; private set; }
		public long PlaybackKeyVersion { get; private set; }
		public Uri TrackUri { get; set; }
	}

	// Where synced audio is kept: the external storage when it is there, else the internal one.
	public class OfflineStorage
	{
		/// <summary>
		/// 100 MiB, that is 104,857,600 bytes; below this much free space FindBlock reports
		/// LowSpace.
		/// </summary>
		const long LowSpace = 100L * 1024 * 1024;
		bool low_space;

		public event EventHandler StateChanged;

		public OfflineStorage ()
		{
			// Subscribes only to providers set at construction time; null ones are skipped.
			foreach (var provider in new[] { FileStorage.External, FileStorage.Internal }) {
				if (provider != null)
					provider.PropertyChanged += (o, e) => OnStateChanged ();
			}
		}

		public FileStorageProvider Provider {
			get {
				// External is preferred whenever available; null means neither store can be used.
				if (FileStorage.External != null && FileStorage.External.Available)
					return FileStorage.External;
				return FileStorage.Internal != null && FileStorage.Internal.Available ? FileStorage.Internal : null;
			}
		}

		public bool IsAvailable {
			get { return Provider != null; }
		}

		public long FreeSpace {
			// With no store, free space reads as 0, which is under the low mark.
			get { return IsAvailable ? Provider.AvailableFreeSpace : 0; }
		}

		public bool IsLowOnSpace {
			get { return low_space; }
		}

		// Tells listeners when the space crosses the low mark, or always when forced.
		public void CheckStorageSpace (bool force)
		{
			bool low = FreeSpace < LowSpace;
			// Example: going from 150 MiB free to 90 MiB flips low_space and notifies; staying at
			// 90 does not.
			if (low == low_space && !force)
				return;
			low_space = low;
			OnStateChanged ();
		}

		void OnStateChanged ()
		{
			var handler = StateChanged;
			if (handler != null)
				handler (this, EventArgs.Empty);
		}
	}

	// Downloads one track's audio at a time into "audio/<track key>.mp3" of the storage; a file is
	// there only once complete. The player process plays these files (FindFile, FileResponse).
	public class OfflineAudio
	{
		// The version of the audio files (the older app's files carry it in their names).
		public const long AudioVersion = 1;

		/// <summary>
		/// One client shared by all downloads; the five-minute timeout applies to each request.
		/// </summary>
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromMinutes (5) };
		/// <summary>
		/// Each Download and Cancel bumps serial, so results from older requests are ignored.
		/// </summary>
		int serial;
		/// <summary>
		/// Callback of the current download, cleared once called.
		/// </summary>
		Action<bool, bool> finished;

		public OfflineAudio ()
		{
			Storage = new OfflineStorage ();
			Storage.StateChanged += OnFileStoreStateChanged;
		}

		public OfflineStorage Storage { get; private set; }
		public AudioDownloadInfo DownloadingTrackInfo { get; protected set; }

		public ObjectKey DownloadingTrackKey {
			get { return DownloadingTrackInfo == null ? null : DownloadingTrackInfo.TrackKey; }
		}

		static string PathIn (FileStorageProvider provider, ObjectKey track)
		{
			// Example: root /data and key t1 give /data/audio/t1.mp3.
			return Path.Combine (provider.RootPath, "audio", track + ".mp3");
		}

		public static string FindFile (ObjectKey track)
		{
			// Looks in External, then Internal, so a file on either store counts, whichever store
			// is current.
			return new[] { FileStorage.External, FileStorage.Internal }.Where (p => p != null)
				.Select (p => PathIn (p, track)).FirstOrDefault (File.Exists);
		}

		internal static void Delete (ObjectKey track)
		{
			string path;
			// Loops until no store has a file, so copies on both stores are removed.
			while ((path = FindFile (track)) != null)
				File.Delete (path);
		}

		// A synced file as the service's answer would be: whole, or from the range's first byte on.
		public static HttpResponseMessage FileResponse (string path, string range)
		{
			var data = File.OpenRead (path);
			var m = Regex.Match (range ?? "", @"(\d+)-");
			// Only the range's start is used, clamped to the file length. Example: bytes=500- on a
			// 2000-byte file sends 1500 bytes with 500-1999/2000, and no range sends everything
			// with 200.
			long from = m.Success ? Math.Min (long.Parse (m.Groups [1].Value), data.Length) : 0;
			data.Position = from;
			var response = new HttpResponseMessage (m.Success ? HttpStatusCode.PartialContent : HttpStatusCode.OK) { Content = new StreamContent (data) };
			response.Content.Headers.ContentLength = data.Length - from;
			if (m.Success && data.Length > 0)
				response.Content.Headers.ContentRange = new ContentRangeHeaderValue (from, data.Length - 1, data.Length);
			return response;
		}

		// done (on the main thread): downloaded, or failed and whether to try again later.
		public void Download (ObjectKey track, Action<bool, bool> done)
		{
			// Replaces any earlier callback, and the new serial makes the earlier request's result
			// ignored.
			finished = done;
			DownloadingTrackInfo = new AudioDownloadInfo (track, AudioVersion, Session.WebService.GetSyncAudioUri (track));
			StartAudioDownload (++serial);
		}

		public void Cancel ()
		{
			// Bumps the serial and drops the callback before reporting, so no done callback runs.
			serial++;
			finished = null;
			if (DownloadingTrackInfo != null)
				OnDownloadFailed (false);
		}

		protected virtual void OnFileStoreStateChanged (object sender, EventArgs e)
		{
		}

		protected virtual void StartAudioDownload (int currentRequestSerial)
		{
			// Everything the worker needs is read here, on the calling thread.
			var info = DownloadingTrackInfo;
			var provider = Storage.Provider;
			var service = Session.WebService.ServiceAddress;
			var token = Session.Implementation.Token;
			ThreadPool.QueueUserWorkItem (_ => {
				bool ok = false, again = true;
				string part = null;
				try {
					var path = PathIn (provider, info.TrackKey);
					Directory.CreateDirectory (Path.GetDirectoryName (path));
					var request = new HttpRequestMessage (HttpMethod.Get, info.TrackUri);
					// The session token goes only to URIs under the service address.
					if (service != null && service.IsBaseOf (info.TrackUri))
						request.Headers.TryAddWithoutValidation ("Authorization", "Token " + token);
					using (var response = http.Send (request, HttpCompletionOption.ResponseHeadersRead)) {
						var type = response.Content.Headers.ContentType;
						// Server errors and 401 are worth retrying; other failures, such as 404,
						// are not.
						again = (int)response.StatusCode >= 500 || response.StatusCode == HttpStatusCode.Unauthorized;
						if (response.StatusCode == HttpStatusCode.Unauthorized)
							Session.Implementation.OnSessionRefused (token);
						// Only a success with an audio content type is saved; anything else ends
						// as a failure.
						if (response.IsSuccessStatusCode && type != null && type.MediaType.StartsWith ("audio/")) {
							// Writing to a .part file first means FindFile never sees an
							// incomplete file.
							part = path + ".part";
							using (var file = File.Create (part))
								response.Content.ReadAsStream ().CopyTo (file);
							// A superseded request never moves its file into place, and the
							// finally block removes the part.
							if (currentRequestSerial == serial)
								File.Move (part, path, true);
							ok = true;
						}
					}
				} catch (Exception e) {
					Log.Warning ("OfflineAudio", "Downloading {0} failed: {1}", info.TrackKey, e.Message);
				} finally {
					// After a move the part no longer exists; otherwise it is deleted here.
					if (part != null && File.Exists (part))
						File.Delete (part);
				}
				ThreadAssist.ProxyToMain (() => {
					// Results of superseded or cancelled requests are dropped.
					if (currentRequestSerial != serial)
						return;
					if (ok)
						OnDownloadCompleted ();
					else
						OnDownloadFailed (again);
				});
			});
		}

		protected virtual void OnDownloadCompleted ()
		{
			DownloadingTrackInfo = null;
			Finished (true, false);
		}

		protected virtual void OnDownloadFailed (bool tryAgain)
		{
			DownloadingTrackInfo = null;
			Finished (false, tryAgain);
		}

		void Finished (bool ok, bool tryAgain)
		{
			// Cleared before calling, so the callback runs at most once.
			var done = finished;
			finished = null;
			if (done != null)
				done (ok, tryAgain);
		}
	}
}
