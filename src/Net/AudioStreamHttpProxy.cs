/*
 * Serves registered audio streams to a local media player over HTTP on a random localhost port.
 * Start binds the listener and runs a background loop that passes each request to OnGetContext.
 * OnGetContext looks up the stream by its full URI, builds a ProxyResponse, writes the status and
 * headers, then copies bytes with ProxyStream. Registered streams are shared state guarded by one
 * monitor. A stream is served once as registered; later or ranged requests on managed streams get
 * a fresh instance loaded through StreamManager, which is unloaded when the reply closes. Start
 * must run before RegisterStream, since registration builds URIs from the chosen prefix.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Hyena;
using Selbevio;
using Selbevio.Net;
using Selbevio.Net.Secret;
using Selbevio.Util;

namespace Selbevio.Net {
    public sealed class AudioStreamHttpProxy
    {
        /// <summary>
        /// Per-request state: built by GetResponseForRequest, possibly updated from a freshly
        /// loaded stream, then read by OnGetContext and ProxyStream.
        /// </summary>
        private class ProxyResponse
        {
            public Uri Uri { get; set; }

            public bool HandlesRanges { get; set; }
            public bool DirtyStream { get; set; }
            public Stream Instream { get; set; }
            public Stream Outstream { get; set; }
            public HttpStatusCode StatusCode { get; set; }
            public bool SendChunked { get; set; }
            public string ContentType { get; set; }
            public string ContentRange { get; set; }
            public string RangeRequest { get; set; }

            public long ContentLength { get; set; }

            public AudioStream AudioStream { get; set; }
            public bool NeedsUnload { get; set; }

            /// <summary>
            /// Short form used in log lines; it is empty when there is neither a stream nor a
            /// range.
            /// </summary>
            public override string ToString ()
            {
                var sb = new StringBuilder ();
                if (AudioStream != null) {
                    sb.AppendFormat ("stream={0} ", AudioStream);
                }
                if (!string.IsNullOrEmpty (RangeRequest)) {
                    sb.AppendFormat ("range={0}", RangeRequest);
                }
                return sb.ToString ();
            }
        }

        const string TAG = "AudioStreamHttpProxy";
        static readonly Lazy<AudioStreamHttpProxy> instance = new Lazy<AudioStreamHttpProxy> (() => new AudioStreamHttpProxy ());

        /// <summary>
        /// Guards http_listener and registered_streams. Monitor locks are reentrant, so code
        /// already holding it can call FindStream, DeregisterStream or Stop, which lock it again.
        /// </summary>
        readonly object monitor = new object ();
        HttpListener http_listener = new HttpListener ();
        Uri uri_prefix;
        /// <summary>
        /// Keyed by the absolute URI string returned from RegisterStream, the same form used to
        /// look up incoming request URLs.
        /// </summary>
        Dictionary<string, ProxyResource> registered_streams = new Dictionary<string, ProxyResource> ();

        private AudioStreamHttpProxy ()
        {
        }

        public static AudioStreamHttpProxy Instance
        {
            get { return instance.Value; }
        }

        /// <summary>
        /// Copied into each new response. When true, the body is sent chunked and no Content-Length
        /// is set, but ProxyStream still stops at the known length.
        /// </summary>
        public bool SendChunked { get; set; }
        public AudioStreamManager StreamManager { get; set; }

        public void Stop ()
        {
            lock (monitor) {
                Log.Info (TAG, "Stopping");
                try {
                    // Registered URIs are dropped along with the listener, since a restart picks a
                    // new port and therefore new URIs.
                    registered_streams.Clear ();
                    http_listener.Stop ();
                    Log.Info (TAG, "Stopped");
                } catch (Exception e) {
                    Log.Error (TAG, e, "Exception thrown stopping the HTTPListener: {0}", http_listener);
                }
            }
        }

        public void Start ()
        {
            lock (monitor) {
                if (http_listener.IsListening) {
                    Log.Info (TAG, "Not starting; already listening");
                    return;
                }

                Log.Info (TAG, "Starting");

                string prefix = null;
                var rng = new Random ();
                Exception start_exception = null;

                // Makes up to 100 attempts, each on a random port from 49152 to 65534, since the
                // upper bound of Next is exclusive. Prefixes are cleared each time, so only the
                // last attempted one is bound. If every attempt fails, the last exception is
                // rethrown and uri_prefix is left unchanged.
                for (int i=0; i<100; i++) {
                    try {
                        prefix = string.Format ("http://localhost:{0}/m/", rng.Next (49152, 65535));
                        http_listener.Prefixes.Clear ();
                        http_listener.Prefixes.Add (prefix);
                        http_listener.Start ();
                        start_exception = null;
                        break;
                    } catch (Exception e) {
                        Log.Error (TAG, e, "Exception while starting to listen/bind");
                        start_exception = e;
                    }
                }

                if (start_exception != null) {
                    throw start_exception;
                }

                uri_prefix = new Uri (prefix);

                // Start blocks until the listen loop is running on a thread of its own (it never
                // ends, so it must not hold a pool thread), so requests are not accepted before the loop exists.
                using (var signal = new ManualResetEvent (false)) {
                    new Thread (ListenThread) { IsBackground = true }.Start (signal);
                    signal.WaitOne ();
                }
            }
        }

        public Uri RegisterStream (AudioStream stream, bool automaticallyDeregister = true)
        {
            // The stream's TotalLength becomes the response length, and the stream itself is the
            // body source.
            return RegisterStream (new ProxyResource (stream.PlaybackKey, (Stream)stream, stream.TotalLength, automaticallyDeregister));
        }

        public Uri RegisterStream (Selbevio.Data.ObjectKey objectKey, Stream stream, int length, bool automaticallyDeregister = true)
        {
            return RegisterStream (new ProxyResource (objectKey, stream, length, automaticallyDeregister));
        }

        Uri RegisterStream (ProxyResource resource)
        {
            lock (monitor) {
                var uri = new Uri (uri_prefix, resource.Uri);
                registered_streams.Add (uri.AbsoluteUri, resource);
                return uri;
            }
        }

        public void DeregisterStream (Uri uri)
        {
            lock (monitor) {
                registered_streams.Remove (uri.AbsoluteUri);
            }
        }

        public void ClearStreams ()
        {
            lock (monitor) {
                registered_streams.Clear ();
            }
        }

        bool FindStream (Uri uri, out ProxyResource resource)
        {
            lock (monitor) {
                return registered_streams.TryGetValue (uri.AbsoluteUri, out resource);
            }
        }

        /// <summary>
        /// Signals Start, then issues one BeginGetContext at a time and waits for it to complete
        /// before issuing the next. The lock covers only the listening check and BeginGetContext,
        /// not the wait, so Stop can take the monitor meanwhile.
        /// </summary>
        void ListenThread (object state)
        {
            ((ManualResetEvent)state).Set ();
            try {
                while (true) {
                    IAsyncResult result;
                    lock (monitor) {
                        if (!http_listener.IsListening) {
                            // A stopped listener ends the loop quietly. This return skips the
                            // cleanup below, which runs only after an exception.
                            return;
                        }
                        result = http_listener.BeginGetContext (OnGetContext, null);
                    }
                    if (result == null || result.AsyncWaitHandle == null) {
                        Log.Error (TAG, "IAsyncResult or IAsyncResult.AsyncWaitHandle is null; should not happen");
                    } else {
                        result.AsyncWaitHandle.WaitOne ();
                    }
                }
            } catch (Exception e) {
                Log.Error (TAG, e, "Unable to acquire a new HttpListenerContext");
            }

            // After a failure the listener is stopped, which also clears every registered stream.
            lock (monitor) {
                if (http_listener.IsListening) {
                    Stop ();
                }
            }
        }

        void OnGetContext (IAsyncResult result)
        {
            // Completes the BeginGetContext issued by ListenThread.
            HttpListenerContext context = http_listener.EndGetContext (result);

            // Some metadata for logging / debug
            var uri = context.Request.Url;
            var user_agent = context.Request.UserAgent ?? string.Empty;
            foreach (var a in context.Request.Headers.AllKeys) {
            }

            ProxyResponse response = null;
            try {
                response = GetResponseForRequest (context);

                // Bail early if this is not something we can handle
                if (response == null) {
                    // An unknown URI and a Range request on a stream that cannot serve ranges both
                    // end here with 404.
                    HttpStatusCode code = HttpStatusCode.NotFound;
                    context.Response.StatusCode = (int)code;
                    return;
                }

                // If WaitForReadyStream reports a disposed stream, the fields stay as built and
                // the disposed check below answers 500.
                if (response.DirtyStream && WaitForReadyStream (response.AudioStream)) {
                    UpdateDirtyStreamResponse (response);
                    // A fresh offline-streamable stream that reports a negative length cannot
                    // satisfy the request, so 416 is sent.
                    if (response.AudioStream.IsOfflineStreamable && response.ContentLength < 0) {
                        HttpStatusCode code = HttpStatusCode.RequestedRangeNotSatisfiable;
                        Log.Warning (TAG, "Responding {0} for {1}", code, response);
                        context.Response.StatusCode = (int)code;
                        return;
                    }
                }

                if (response.AudioStream != null && response.AudioStream.IsDisposed) {
                    HttpStatusCode code = HttpStatusCode.InternalServerError;
                    Log.Warning (TAG, "Responding {0} for {1}", code, response);
                    context.Response.StatusCode = (int)code;
                    return;
                }

                if (DeviceHelper.UserAgentRequiresOctetContentType (user_agent)) {
                    response.ContentType = "application/octet-stream";
                }

                // The user agent seen in the background process is passed to settings by broadcast
                // only while no value is stored yet.
                if (Session.IsInBackgroundProcess && !string.IsNullOrEmpty (user_agent)) {
                    string old_useragent = null;
                    if (!Session.Settings.TryGetValue<string> ("background.useragent", out old_useragent)) {
                        var intent = new Android.Content.Intent (AndroidSession.ActionSaveSetting);
                        intent.PutExtra ("settingName", "background.useragent");
                        intent.PutExtra ("settingValue", user_agent);
                        Selbevio.Application.Instance.SendBroadcast (intent);
                    }
                }

                context.Response.StatusCode = (int)response.StatusCode;
                context.Response.ContentType = response.ContentType;
                // The "r" format writes an RFC 1123 date, the form HTTP headers use; Connection:
                // close ends each connection after one reply.
                context.Response.Headers [HttpResponseHeader.Date] = DateTime.UtcNow.ToString ("r");
                context.Response.Headers [HttpResponseHeader.Connection] = "close";

                // Unmanaged streams advertise no range support, while a fresh stream's
                // Content-Range is passed on when it has one.
                if (!response.HandlesRanges) {
                    context.Response.Headers [HttpResponseHeader.AcceptRanges] = "none";
                } else if (!string.IsNullOrEmpty (response.ContentRange)) {
                    context.Response.Headers [HttpResponseHeader.ContentRange] = response.ContentRange;
                }

                if (response.SendChunked) {
                    context.Response.SendChunked = true;
                } else {
                    context.Response.ContentLength64 = response.ContentLength;
                }

                if (!DeviceHelper.DeviceCanSeek) {
                    var icy_meta_data = context.Request.Headers ["Icy-MetaData"] ?? context.Request.Headers ["icy-metadata"];
                    if (icy_meta_data == "1") {
                        // Applies only on devices that cannot seek, and only when the player asks
                        // for ICY metadata. The metadata interval is set 10 bytes past the body
                        // length; for example, a 1,000-byte body gives icy-metaint 1010.
                        context.Response.Headers ["icy-metaint"] = (response.ContentLength + 10).ToString ();
                    }
                }

                long length = ProxyStream (response);
            } catch (Exception e) {
                Log.Error (TAG, e, "Exception thrown in OnGetContext handling for {0}", response);
            } finally {
                // Runs on every path, including the 404, 416 and 500 returns. It unloads only a
                // stream loaded for this request that is still alive.
                context.Response.Close ();
                if (response != null && response.NeedsUnload && response.AudioStream != null && !response.AudioStream.IsDisposed) {
                    StreamManager.Unload (response.AudioStream);
                }
            }
        }

        ProxyResponse GetResponseForRequest (HttpListenerContext context)
        {
            var request = context.Request;
            var uri = request.Url;
            ProxyResource resource;
            ProxyResponse response;

            lock (monitor) {
                if (!FindStream (uri, out resource)) {
                    return null;
                }

                string range_request = context.Request.Headers [HttpRequestHeader.Range.ToString ()];
                // An empty header or "0-" (with or without its "bytes=" unit) is treated as a full
                // request, so the reply is 200 and not 206.
                if (string.IsNullOrEmpty (range_request) || range_request == "0-" || range_request == "bytes=0-") {
                    range_request = null;
                }

                // Managed means StreamManager is set, the resource is an AudioStream, and it was
                // registered without automatic deregistration; only these can answer ranges or
                // repeats.
                var is_managed_stream = StreamManager != null && resource.AudioStream != null && !resource.AutomaticallyDeregister;
                if (!is_managed_stream && range_request != null) {
                    return null;
                }

                response = new ProxyResponse {
                    Uri = uri,
                    ContentType = "audio/mpeg",
                    SendChunked = SendChunked,
                    StatusCode = range_request == null ? HttpStatusCode.OK : HttpStatusCode.PartialContent,
                    // Ranges and already-dirty streams require a new stream instance
                    DirtyStream = range_request != null || resource.DirtyStream,
                    NeedsUnload = false,
                    RangeRequest = range_request,
                    HandlesRanges = is_managed_stream,
                    ContentRange = null,
                    ContentLength = resource.Length,
                    AudioStream = resource.AudioStream,
                    Instream = resource.Stream,
                    Outstream = context.Response.OutputStream
                };

                // Other resources are served once: the URI is removed now, so a second request
                // gets 404.
                if (!response.HandlesRanges) {
                    DeregisterStream (response.Uri);
                }

                // mark this registered AudioStream as served/dirty - if it's response
                // is requested again, a new AudioStream has to be used. Marked under the lock, so
                // two requests never both read the registered stream.
                if (!response.DirtyStream) {
                    resource.DirtyStream = true;
                }
            }

            // A disposed registered stream is returned unchanged, so OnGetContext answers 500
            // instead of loading a replacement.
            if (response.AudioStream != null && response.AudioStream.IsDisposed) {
                return response;
            }

            if (response.DirtyStream) {
                // this track has already been requested once; we're dealing with repeats
                // or a Range request; use a new stream instance
                var stream = StreamManager.Load (response.AudioStream.PlaybackKey,
                    response.AudioStream.IsHighQuality,
                    response.AudioStream.IsManualPlay, response.RangeRequest);
                // The new stream is opened for the requested range, and NeedsUnload leaves its
                // release to the finally in OnGetContext.
                response.AudioStream = stream;
                response.NeedsUnload = true;
            }

            return response;
        }

        /// <summary>
        /// Copies length, Content-Range, status and body source from the freshly loaded stream. If
        /// that stream answered 200 despite a range, the range is cleared so the response no longer
        /// reports one.
        /// </summary>
        void UpdateDirtyStreamResponse (ProxyResponse response)
        {
            response.ContentLength = response.AudioStream.TotalLength;
            response.ContentRange = response.AudioStream.ContentRange;
            response.StatusCode = response.AudioStream.StatusCode;
            response.Instream = response.AudioStream;
            if (response.StatusCode == HttpStatusCode.OK && response.RangeRequest != null) {
                response.RangeRequest = null;
            }
        }

        /// <summary>
        /// Copies 4096-byte blocks until ContentLength bytes have gone out and returns the count
        /// sent. reached_once marks that the previous read also returned 0. A zero read on a live
        /// AudioStream waits for download progress, while a plain stream is polled every 50 ms.
        /// </summary>
        long ProxyStream (ProxyResponse response)
        {
            var buffer = new byte[4096];
            int read = 0;
            long total = 0;
            bool reached_once = false;
            while (total < response.ContentLength) {
                if ((read = response.Instream.Read (buffer, 0, buffer.Length)) > 0) {
                    reached_once = false;
                    response.Outstream.Write (buffer, 0, read);
                    total += read;
                    continue;
                }

                // if we're reading from a usable AudioStream
                if (response.AudioStream != null) {
                    // if we read 0 this time, and last time (reached_once) and the stream is fully loaded,
                    // or the stream is disposed -> everything is fine
                    if ((reached_once && response.AudioStream.IsFullyLoaded) || response.AudioStream.IsDisposed) {
                        long remaining = response.ContentLength - total;

                        // mp3 stream lengths reported by HTTP headers are often off by < 10 bytes; if we're short
                        // a couple bytes, dump the remaining buffered content and complete successfully
                        if (response.AudioStream.IsOfflineStreamable && remaining <= 16) {
                            // For example, 9,990 of 10,000 bytes sent leaves 10, which are written
                            // from the buffer as it stands and counted as complete. More than 16
                            // missing ends the body short with a warning.
                            response.Outstream.Write(buffer, 0, (int)remaining);
                            total = response.ContentLength;
                        } else {
                            Log.Warning (TAG, "Terminating stream {0} with {1} bytes remaining", response, remaining);
                        }
                        break;
                    }
                }

                // otherwise, go back in until we get some bytes
                reached_once = true;
                if (response.AudioStream != null) {
                    WaitForStreamProgress (response.AudioStream);
                } else {
                    Thread.Sleep (50);
                }
            }

            return total;
        }

        /// <summary>
        /// Subscribes before testing IsReady, so a Ready or Error raised in between still releases
        /// the wait. It waits without a timeout and returns false only when the stream ends up
        /// disposed, whether or not it became ready.
        /// </summary>
        bool WaitForReadyStream (AudioStream stream)
        {
            if (stream == null || stream.IsDisposed) {
                return false;
            }

            var wait = new ManualResetEventSlim (false);
            Action<AudioStream> on_ready_cb = (s) => { wait.Set (); };
            Action<AudioStream, Selbevio.Player.TrackPlaybackInfoError, Exception> on_error_cb =
                (s, err, ex) => { wait.Set (); };

            stream.Ready += on_ready_cb;
            stream.Error += on_error_cb;
            if (!stream.IsReady && !stream.IsDisposed) {
                wait.Wait ();
            }
            stream.Ready -= on_ready_cb;
            stream.Error -= on_error_cb;

            return !stream.IsDisposed;
        }

        bool WaitForStreamProgress (AudioStream stream)
        {
            if (stream == null || stream.IsDisposed) {
                return false;
            }

            var wait = new ManualResetEventSlim (false);
            // The byte count is read before subscribing and compared again afterwards, so progress
            // made in that gap skips the wait instead of blocking until the next event. A fully
            // loaded stream gets a 50 ms pause instead.
            var progress = stream.BytesBuffered;
            Action<AudioStream> on_progress_cb = (s) => { wait.Set (); };
            Action<AudioStream, Selbevio.Player.TrackPlaybackInfoError, Exception> on_error_cb =
                (s, err, ex) => { wait.Set (); };

            stream.FullyLoaded += on_progress_cb;
            stream.DownloadProgress += on_progress_cb;
            stream.Error += on_error_cb;
            if (!stream.IsFullyLoaded && stream.BytesBuffered == progress) {
                wait.Wait ();
            } else if (stream.IsFullyLoaded) {
                // allow a chance to catch up
                Thread.Sleep (50);
            }
            stream.FullyLoaded -= on_progress_cb;
            stream.DownloadProgress -= on_progress_cb;
            stream.Error -= on_error_cb;

            return !stream.IsDisposed;
        }

        /// <summary>
        /// One registered body: its stream, announced length and deregistration mode, plus a
        /// relative path "&lt;key&gt;.&lt;guid&gt;.mp3" that gives two registrations of the same
        /// key different URIs.
        /// </summary>
        class ProxyResource
        {
            public ProxyResource (Selbevio.Data.ObjectKey objectKey, Stream stream, long length, bool automaticallyDeregister)
            {
                ObjectKey = objectKey;
                Stream = stream;
                Length = length;
                AutomaticallyDeregister = automaticallyDeregister;
                DirtyStream = false;
                string path = string.Format ("{0}.{1}.mp3", objectKey, Guid.NewGuid ().ToString ());
                Uri = new Uri (path, UriKind.Relative);
            }

            public Uri Uri { get; private set; }
            public Selbevio.Data.ObjectKey ObjectKey { get; private set; }
            public Stream Stream { get; private set; }
            public long Length { get; private set; }
            /// <summary>
            /// Null when the registered stream is not an AudioStream, which makes the resource
            /// unmanaged.
            /// </summary>
            public AudioStream AudioStream { get { return Stream as AudioStream; } }
            public bool AutomaticallyDeregister { get; private set; }
            public bool DirtyStream { get; set; } // stream request by a consumer, so a new stream instance must be used for repeat requests
        }
    }
}
