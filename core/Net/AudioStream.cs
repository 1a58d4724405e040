using System;
using System.IO;
using System.Net;
using Selbevio.Data;
using Selbevio.Player;

namespace Selbevio.Net
{
	public class AudioStream : Stream
	{
		public AudioStream (ObjectKey playbackKey, bool isHighQuality, bool isManualPlay)
		{
			PlaybackKey = playbackKey;
			IsHighQuality = isHighQuality;
			IsManualPlay = isManualPlay;
			StatusCode = HttpStatusCode.OK;
		}

		public event Action<AudioStream> Ready;
		public event Action<AudioStream> FullyLoaded;
		public event Action<AudioStream> DownloadProgress;
		public event Action<AudioStream, TrackPlaybackInfoError, Exception> Error;

		public ObjectKey PlaybackKey { get; private set; }
		public bool IsHighQuality { get; private set; }
		public bool IsManualPlay { get; private set; }
		public bool IsOfflineStreamable { get; protected set; }
		public long TotalLength { get; protected set; }
		public string ContentRange { get; protected set; }
		public HttpStatusCode StatusCode { get; protected set; }
		public bool IsReady { get; private set; }
		public bool IsFullyLoaded { get; private set; }
		public bool IsDisposed { get; private set; }
		public long BytesBuffered { get; protected set; }

		protected void OnReady ()
		{
			IsReady = true;
			var handler = Ready;
			if (handler != null)
				handler (this);
		}

		protected void OnDownloadProgress ()
		{
			var handler = DownloadProgress;
			if (handler != null)
				handler (this);
		}

		protected void OnFullyLoaded ()
		{
			IsFullyLoaded = true;
			var handler = FullyLoaded;
			if (handler != null)
				handler (this);
		}

		protected void OnError (TrackPlaybackInfoError error, Exception e)
		{
			var handler = Error;
			if (handler != null)
				handler (this, error, e);
		}

		public override bool CanRead { get { return true; } }
		public override bool CanSeek { get { return false; } }
		public override bool CanWrite { get { return false; } }
		public override long Length { get { return TotalLength; } }
		public override long Position { get; set; }

		public override int Read (byte[] buffer, int offset, int count)
		{
			throw new NotImplementedException ();
		}

		public override long Seek (long offset, SeekOrigin origin) { throw new NotSupportedException (); }
		public override void SetLength (long value) { throw new NotSupportedException (); }
		public override void Write (byte[] buffer, int offset, int count) { throw new NotSupportedException (); }
		public override void Flush () { }

		protected override void Dispose (bool disposing)
		{
			IsDisposed = true;
			base.Dispose (disposing);
		}

		public override string ToString ()
		{
			return String.Format ("AudioStream({0}, hq={1}, {2}/{3})", PlaybackKey, IsHighQuality, BytesBuffered, TotalLength);
		}
	}

	public class AudioStreamManager
	{
		public AudioStream Load (ObjectKey playbackKey, bool isHighQuality, bool isManualPlay, string rangeRequest)
		{
			throw new NotImplementedException ();
		}

		public void Unload (AudioStream stream)
		{
			if (stream != null)
				stream.Dispose ();
		}
	}
}
