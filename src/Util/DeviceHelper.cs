using System;
using System.Linq;

using Android.OS;
using Android.Content;

namespace Selbevio.Util
{
    class DeviceHelper
    {
        /// <summary>
        /// Reads a device property, lowercased and trimmed so the switch cases below can match
        /// exactly. Any exception while reading yields an empty string, which matches no case and
        /// makes Contains/StartsWith checks fail rather than throw.
        /// </summary>
        private static Func<Func<string>, string> safe_clean_property = x => {
            try {
                return x().ToLowerInvariant().Trim();
            } catch(Exception) {
                return String.Empty;
            }       
        };

#region Static Device Support Methods

        /// <summary>
        /// Throws if userAgent is null; callers must pass a non-null string. The match is
        /// case-sensitive.
        /// </summary>
        public static bool UserAgentRequiresOctetContentType(string userAgent)
        {
            return userAgent.Contains("NexPlayer");
        }

        /// <summary>
        /// True for the named devices, and otherwise for every SDK level above IceCreamSandwichMr1,
        /// so newer devices always take the chunked path.
        /// </summary>
        public static bool DeviceRequiresChunkedEncoding 
        {
            get {
                // Product and Model are matched separately: the first switch uses product names,
                // the second uses marketing model names.
                var device = safe_clean_property(() => Build.Product);
                var model = safe_clean_property(() => Build.Model);

                // Chunked Exceptions
                if(IsKindleFire || IsKoboVox || IsEvo3D) {
                    return true;
                }

                // Range Exceptions from Support Site
                switch(device) {
                    case "htc_ruby":
                    case "htc_vigor":
                    case "htc_holiday":
                    case "htc_saga":
                    case "htc_vivo":
                    case "endeavoru":
                        return true;
                }

                switch(model) {
                    case "adr6350":
                    case "desire hd":
                    case "htc desire hd a9191":
                    case "htc glacier":
                    case "htc sensation 4g":
                        return true;
                }

                return Build.VERSION.SdkInt > BuildVersionCodes.IceCreamSandwichMr1;

            }
        }

        // Playing network streams on online servers. Local sources do not need seeking
        // which is one reason why we can't use content headers right now.
        public static bool DeviceCanSeek
        {
            get {
                return !IsKoboVox && !IsMotorolaAtrix;
            }
        }

        // This is determined by a lack of support of chunked transfer encoding
        public static bool DeviceCannotSeekPastBuffer
        {
            get {
                var device = safe_clean_property(() => Build.Device);
                var product = safe_clean_property(() => Build.Product);
                // May be null when settings have not been loaded, which is why it is null-checked
                // below.
                var useragent = Session.Settings.Get<string>("background.useragent", null);

                // Below Froyo this always returns true, before any device lookups.
                if(Build.VERSION.SdkInt < BuildVersionCodes.Froyo) {
                    return true;
                }

                // Every device that needs chunked encoding is also treated as unable to seek past
                // the buffer.
                if(DeviceRequiresChunkedEncoding) {
                    return true;
                }
              
                // We get useragent from player but it doesn't get passed through on appstart
                // default useragent is Android 3.0 Valencia which was LG and should fall into
                // above range anyway if we get that far, but putting it here in case we aren't
                // able to download the settings and we fall back on default.
                if(!String.IsNullOrEmpty(useragent) && useragent.Contains("NexPlayer")) {
                    return true;
                }

                // From Support Site
                switch(product) {
                    // "lge" alone is too broad, so it only counts together with the "thunderc"
                    // device.
                    case "lge":
                        if(device == "thunderc")
                            return true;
                        break;

                    case "lge_hazel":
                    case "sgh-t959p":
                        return true;
                }

                return false;
            }
        }

        // Even though they will not be able to benefit from it.
        public static bool DeviceSupportsSyncWhilePlaying
        {
            get {
                // Strictly greater, so Froyo itself returns false.
                return Build.VERSION.SdkInt > BuildVersionCodes.Froyo;
            }
        }

        // We create 2 media players, if we have simultaneous playback (overlapping prep/stop)
        // we may deadlock system wide. Specifically the MediaProvider daemon.
        // This is ONLY known to happen on the below devices. Anything API lower than 8 is the
        // non-threaded version of MediaPlayer and will more readily cause this.
        public static int AvailableMediaPlayers 
        {
            get {
                var device = safe_clean_property(() => Build.Device);
                var model = safe_clean_property(() => Build.Model);

                // Returns 1 for the devices where overlapping players are known to deadlock, and 2
                // otherwise. MediaPlayerManager takes this value as its pool size.
                if(Build.VERSION.SdkInt < BuildVersionCodes.Froyo) {
                    return 1;
                }

                if(IsMotorolaAtrix) {
                    return 1;
                }

                if(device == "daytona" && model == "droid x2") {
                    return 1;
                }

                if(device == "lgp970") {
                    return 1;
                }
                
                return 2;
            }
        }

        public static bool SupportsSharing 
        {
            get {
                return !IsKoboVox;
            }
        }

        #endregion

        #region Private Static Members

        private static bool IsKoboVox
        {
            get {
                var model = safe_clean_property(() => Build.Model);
                var product = safe_clean_property(() => Build.Product);
                // A "k080" model only counts when the product also starts with "pegasus".
                return (model == "vox" || (model == "k080" && product.StartsWith("pegasus")));
            }
        }

        private static bool IsKindleFire
        {
            get {
                var model = safe_clean_property(() => Build.Model);
                return model.Contains("kindle");
            }
        }

        private static bool IsMotorolaAtrix
        {
            get {
                var model = safe_clean_property(() => Build.Model);
                return model.Contains("mb860");
            }
        }

        private static bool IsEvo3D
        {
            get {
                // This reads Build.Product, not Build.Model, despite the variable name.
                var model = safe_clean_property(() => Build.Product);
                return model.Contains("htc_shooter");
            }
        }

        #endregion
    }
}
