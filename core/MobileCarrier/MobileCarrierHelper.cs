/*
 * Exposes carrier details through a platform-registered MobileCarrierHelperBase; when none is
 * registered, the static properties fall back to None, a null code and not on Wi-Fi.
 */
using System;

namespace Selbevio.MobileCarrier
{
	public enum MobileCarrierType { None, SYRAFEN }

	public abstract class MobileCarrierHelperBase
	{
		public abstract string CarrierMccMnc { get; }
		public abstract bool OnWiFi { get; }

		/// <summary>
		/// Platforms that do not override this report None.
		/// </summary>
		public virtual MobileCarrierType MobileCarrierType {
			get { return MobileCarrierType.None; }
		}
	}

	public static class MobileCarrierHelper
	{
		public static MobileCarrierType MobileCarrierType {
			get {
				var impl = ImplementationContainer<MobileCarrierHelperBase>.Implementation;
				return impl == null ? MobileCarrierType.None : impl.MobileCarrierType;
			}
		}

		public static string CarrierMccMnc {
			get {
				var impl = ImplementationContainer<MobileCarrierHelperBase>.Implementation;
				// A null result can mean either no implementation or the platform's own answer.
				return impl == null ? null : impl.CarrierMccMnc;
			}
		}

		// Whether the phone's network is Wi-Fi (not mobile data).
		public static bool OnWiFi {
			get {
				var impl = ImplementationContainer<MobileCarrierHelperBase>.Implementation;
				return impl != null && impl.OnWiFi;
			}
		}
	}
}
