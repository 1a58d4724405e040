using System;
using System.ComponentModel;
using Selbevio.Data;

namespace Selbevio.Local
{
	// Offline sync: the coordinator keeps the state and progress of a sync run, the audio store downloads
	// each track's audio into the file storage.
	public class OfflineSync
	{
		public OfflineSync (OfflineAudio audio)
		{
			Audio = audio;
			Coordinator = new OfflineSyncCoordinator ();
			Coordinator.SyncStateChanged += OnSyncCoordinatorStateChanged;
		}

		public OfflineAudio Audio { get; private set; }
		public OfflineSyncCoordinator Coordinator { get; private set; }

		public virtual bool IsSynced (Source source)
		{
			return false;
		}

		public virtual void SetSynced (Source source, bool synced)
		{
			throw new NotImplementedException ();
		}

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
			ManualSyncMode = manual;
			var handler = Updated;
			if (handler != null)
				handler ();
		}
	}

	public class OfflineSyncCoordinator : INotifyPropertyChanged
	{
		public enum SyncState { Done, Running, Syncing, Paused, PausedByUser, PausedBySystem, Cancelled, UltimateDone }

		SyncState state;
		int progress;
		Source current_source;

		public OfflineSyncCoordinator ()
		{
			Controller = new OfflineSyncController ();
		}

		public event PropertyChangedEventHandler PropertyChanged;
		public event Action<SyncState, SyncState> SyncStateChanged;

		public OfflineSyncController Controller { get; private set; }

		public SyncState State {
			get { return state; }
			protected set {
				if (state == value)
					return;
				var old = state;
				state = value;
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
		const long LowSpace = 100L * 1024 * 1024;
		bool low_space;

		public event EventHandler StateChanged;

		public OfflineStorage ()
		{
			foreach (var provider in new[] { FileStorage.External, FileStorage.Internal }) {
				if (provider != null)
					provider.PropertyChanged += (o, e) => OnStateChanged ();
			}
		}

		public FileStorageProvider Provider {
			get {
				if (FileStorage.External != null && FileStorage.External.Available)
					return FileStorage.External;
				return FileStorage.Internal != null && FileStorage.Internal.Available ? FileStorage.Internal : null;
			}
		}

		public bool IsAvailable {
			get { return Provider != null; }
		}

		public long FreeSpace {
			get { return IsAvailable ? Provider.AvailableFreeSpace : 0; }
		}

		public bool IsLowOnSpace {
			get { return low_space; }
		}

		// Tells listeners when the space crosses the low mark, or always when forced.
		public void CheckStorageSpace (bool force)
		{
			bool low = FreeSpace < LowSpace;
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

	public class OfflineAudio
	{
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

		protected virtual void OnFileStoreStateChanged (object sender, EventArgs e)
		{
		}

		protected virtual void StartAudioDownload (int currentRequestSerial)
		{
			throw new NotImplementedException ();
		}

		protected virtual void OnDownloadCompleted ()
		{
			DownloadingTrackInfo = null;
		}

		protected virtual void OnDownloadFailed (bool tryAgain)
		{
			DownloadingTrackInfo = null;
		}
	}
}
