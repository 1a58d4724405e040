namespace Selbevio
{
	/// <summary>
	/// Compile-time branding constants; swapping these values rebrands the app.
	/// </summary>
	public class PartnerTheme
	{
		public PartnerTheme ()
		{
		}

		/// <summary>
		/// Attribute-usable strings must stay constants, since attributes need compile-time values.
		/// </summary>
		public class App {
			#region Constant Members
			// These represent the current partner branding
			// They can be replaced with any resource tag starting with "@"
			// Example, using a string resource: public const string Icon = "@string/partner_icon";

			public const string Icon     = "@drawable/theme_oi_launcher_icon";
			/// <summary>
			/// Must name the same drawable as Icon so the string and resource id agree.
			/// </summary>
			public const int IconResource = Selbevio.Resource.Drawable.theme_oi_launcher_icon;

			#endregion
			public const string Theme         = "@style/Theme.BaseTheme";
			public const string Splash        = "@style/Theme.SelbevioSplash.Oi";
			public const string PlayerTheme   = "@style/Theme.SelbevioPlayer.Oi";
			public const int    ListActivityThemeResource = Selbevio.Resource.Style.Theme_ListActivity_Oi;
			public const string NoTitleTheme  = "@style/Theme.NoTitle.Oi";

			// This is the application package name
			public const string PackageName    = "com.selbevio.oi.android.ui";

			// This is the brand name of the partner with 1st letter capitalized
			public const string AppBrand       = "Oi";
		}

		public class Intro {
			public const int BackgroundColor = Selbevio.Resource.Color.oi_background;
			public const int Logo            = Selbevio.Resource.Drawable.intro_oi_selbevio;
		}

		public class Widget {
			public const int LayoutResource = Selbevio.Resource.Layout.theme_oi_player_widget;
			public const    string Info          = "@xml/theme_oi_player_widget_info";			
		}

		public class Search {
			public const string Info = "@xml/theme_oi_search_info";
		}

		public class Header {
			public const int BackgroundResource = Selbevio.Resource.Drawable.theme_oi_nav_bar_background;
			public const int LogoResource       = Selbevio.Resource.Drawable.theme_oi_nav_bar_logo;
		}
	}
}
