// Stand-in for the Android platform: the framework resource ids (Android.Resource) that the app and its layouts name.
namespace Android
{
	public static class Resource
	{
		public static class Id
		{
			public const int Text1 = 16908308;
			public const int Text2 = 16908309;
			public const int Home = 16908332;
		}

		public static class Color
		{
			public const int Transparent = 17170445;
		}

		public static class Drawable
		{
			public const int StatNotifyError = 17301624;
		}

		public static class Layout
		{
			public const int SimpleSpinnerDropDownItem = 17367049;
		}
	}
}
