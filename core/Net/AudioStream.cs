/*
 * Streams a track's audio: AudioStreamManager starts a thread per load that fills an AudioStream
 * either from an offline file or from the service's audio address, fetched with a cached stream
 * token. The stream raises Ready once headers are known, DownloadProgress per chunk and
 * FullyLoaded at the end, while readers pull whatever bytes have arrived. Failures and disposal
 * both end in the Error event, and some refusal codes also drop the cached token.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using Hyena;
using Selbevio.Data;
using Selbevio.Player;

namespace Selbevio.Net
{
	// A track's audio, filled by its download while it is read.
	public class AudioStream : Stream
	{
		/// <summary>
		/// Holds every byte received so far and doubles as the lock for the error handlers and the
		/// recorded failure.
		/// </summary>
		readonly MemoryStream buffer = new MemoryStream ();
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
		/// <summary>
		/// Remembered so that late subscribers can be told; each failure replaces it, and disposal
		/// records Cancelled.
		/// </summary>
		Action<AudioStream, TrackPlaybackInfoError, Exception> error;
		(TrackPlaybackInfoError, Exception)? failure;

		// The load runs on its own thread, so a handler added after the stream failed hears of it too.
		public event Action<AudioStream, TrackPlaybackInfoError, Exception> Error {
			add {
				lock (buffer) {
					error += value;
					if (failure == null)
						return;
				}
				var (code, e) = failure.Value;
				// The late handler is run on a pool thread after the lock is released, so add
				// returns without waiting for it.
				ThreadPool.QueueUserWorkItem (_ => value (this, code, e));
			}
			remove { lock (buffer) error -= value; }
		}

		// The service refused the stream itself, which loading it again would not lift.
		public bool IsRefused {
			get {
				// False before any failure and for network, stream or cancellation errors.
				lock (buffer)
					return failure?.Item1 is TrackPlaybackInfoError.PlayingElsewhere or TrackPlaybackInfoError.TokenExpired
						or TrackPlaybackInfoError.AbortDueToInterrupt or TrackPlaybackInfoError.NotAllowed;
			}
		}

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

		protected void OnError (TrackPlaybackInfoError code, Exception e)
		{
			Action<AudioStream, TrackPlaybackInfoError, Exception> handler;
			// The failure is recorded and the handler list read under one lock, so a handler added
			// at the same moment is either in this list or sees the failure in add; the call
			// itself happens outside the lock.
			lock (buffer) {
				failure = (code, e);
				handler = error;
			}
			if (handler != null)
				handler (this, code, e);
		}

		public override bool CanRead { get { return true; } }
		public override bool CanSeek { get { return false; } }
		public override bool CanWrite { get { return false; } }
		public override long Length { get { return TotalLength; } }
		public override long Position { get; set; }

		// What has arrived so far past Position; 0 while the download has not caught up.
		public override int Read (byte[] dest, int offset, int count)
		{
			lock (buffer) {
				if (IsDisposed || Position >= buffer.Length)
					return 0;
				// Fill moves the MemoryStream's position to the end for each write, so each read
				// sets it back to this reader's Position under the same lock.
				buffer.Position = Position;
				int read = buffer.Read (dest, offset, count);
				Position += read;
				return read;
			}
		}

		internal void Fill (HttpResponseMessage response)
		{
			StatusCode = response.StatusCode;
			// -1 stands for an unknown length when the response has no Content-Length.
			TotalLength = response.Content.Headers.ContentLength ?? -1;
			var range = response.Content.Headers.ContentRange;
			ContentRange = range == null ? null : range.ToString ();
			// Ready comes once headers are known and before any body bytes arrive, so Read may
			// return 0 for a while after it.
			OnReady ();
			var chunk = new byte [16384];
			using (var input = response.Content.ReadAsStream ()) {
				int read;
				// Each pass appends at most 16384 bytes; disposal stops the copy at the next chunk
				// boundary, and FullyLoaded is raised only when the body ended without disposal.
				while (!IsDisposed && (read = input.Read (chunk, 0, chunk.Length)) > 0) {
					lock (buffer) {
						buffer.Position = buffer.Length;
						buffer.Write (chunk, 0, read);
						BytesBuffered = buffer.Length;
					}
					OnDownloadProgress ();
				}
			}
			if (!IsDisposed)
				OnFullyLoaded ();
		}

		internal void Fail (TrackPlaybackInfoError error, Exception e)
		{
			OnError (error, e);
		}

		public override long Seek (long offset, SeekOrigin origin) { throw new NotSupportedException (); }
		public override void SetLength (long value) { throw new NotSupportedException (); }
		public override void Write (byte[] buffer, int offset, int count) { throw new NotSupportedException (); }
		public override void Flush () { }

		// A reader still waiting for data (the proxy) is woken.
		protected override void Dispose (bool disposing)
		{
			if (!IsDisposed) {
				IsDisposed = true;
				OnError (TrackPlaybackInfoError.Cancelled, null);
			}
			base.Dispose (disposing);
		}

		public override string ToString ()
		{
			return String.Format ("AudioStream({0}, hq={1}, {2}/{3})", PlaybackKey, IsHighQuality, BytesBuffered, TotalLength);
		}
	}

	// Loads tracks' audio from the service with one stream token, taken on the first load of a session and
	// again after the service refused it.
	public class AudioStreamManager
	{
		/// <summary>
		/// No client time limit is set, since an audio body is read for as long as the track takes
		/// to arrive.
		/// </summary>
		static readonly HttpClient http = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
		readonly object sync = new object ();
		/// <summary>
		/// The cached token and the session token it was taken under, both guarded by sync.
		/// </summary>
		string stream_token, stream_session;

		public AudioStream Load (ObjectKey playbackKey, bool isHighQuality, bool isManualPlay, string rangeRequest)
		{
			var stream = new AudioStream (playbackKey, isHighQuality, isManualPlay);
			// Its own thread: the proxy's pool threads wait for the stream, so it must not wait for the pool.
			new Thread (() => Fetch (stream, rangeRequest)) { IsBackground = true }.Start ();
			return stream;
		}

		void Fetch (AudioStream stream, string range)
		{
			var error = TrackPlaybackInfoError.NetworkError;
			try {
				var file = Selbevio.Local.OfflineAudio.FindFile (stream.PlaybackKey);
				if (file != null) {
					using (var synced = Selbevio.Local.OfflineAudio.FileResponse (file, range))
						stream.Fill (synced);
					return;
				}
				string token = StreamToken (out error);
				// A stream disposed while the token was fetched is failed as Cancelled and no
				// request is made.
				if (token == null || stream.IsDisposed) {
					stream.Fail (stream.IsDisposed ? TrackPlaybackInfoError.Cancelled : error, null);
					return;
				}
				var request = new HttpRequestMessage (HttpMethod.Get, Session.WebService.GetAudioUri (token, stream.PlaybackKey, stream.IsHighQuality));
				if (range != null)
					request.Headers.TryAddWithoutValidation ("Range", range);
				// Headers only, so Fill can hand bytes to readers while the body is still
				// downloading.
				using (var response = http.Send (request, HttpCompletionOption.ResponseHeadersRead)) {
					if (response.IsSuccessStatusCode) {
						stream.Fill (response);
						return;
					}
					JsonElement e;
					string code = null;
					try {
						// An error body shaped like {"error":{"code":...}} supplies the code; a
						// body that is not JSON leaves it null, which ToError turns into
						// StreamError.
						if (JsonDocument.Parse (response.Content.ReadAsStream ()).RootElement.TryGetProperty ("error", out e))
							code = e.GetProperty ("code").GetString ();
					} catch (JsonException) {
					}
					error = ToError (code);
					stream.Fail (error, new HttpRequestException (code ?? ("HTTP " + (int)response.StatusCode)));
				}
			} catch (Exception e) {
				Log.Warning ("AudioStreamManager", "Loading {0} failed: {1}", stream.PlaybackKey, e.Message);
				stream.Fail (stream.IsDisposed ? TrackPlaybackInfoError.Cancelled : TrackPlaybackInfoError.NetworkError, e);
			}
		}

		string StreamToken (out TrackPlaybackInfoError error)
		{
			error = TrackPlaybackInfoError.NetworkError;
			lock (sync) {
				// A stream token belongs to the session that took it.
				var session = Session.Implementation.Token;
				// Holding the lock also makes concurrent loads wait for one token request instead
				// of each taking their own.
				if (stream_token != null && stream_session == session)
					return stream_token;
				stream_session = session;
				var result = Session.WebService.GetStreamToken ();
				if (!result.IsSuccess)
					error = ToError (result.Error.Code);
				return stream_token = result.Result;
			}
		}

		// A refused token is dropped, so that the next load takes a new one.
		TrackPlaybackInfoError ToError (string code)
		{
			TrackPlaybackInfoError error;
			// NotAuthenticated becomes TokenExpired, a code matching a member name parses to that
			// member, and null or unknown codes become StreamError.
			if (code == "NotAuthenticated")
				error = TrackPlaybackInfoError.TokenExpired;
			else if (code == null || !Enum.TryParse (code, out error))
				error = TrackPlaybackInfoError.StreamError;
			if (error == TrackPlaybackInfoError.TokenExpired || error == TrackPlaybackInfoError.PlayingElsewhere || error == TrackPlaybackInfoError.AbortDueToInterrupt)
				lock (sync)
					stream_token = null;
			return error;
		}

		public void Unload (AudioStream stream)
		{
			if (stream != null)
				stream.Dispose ();
		}
	}
}
