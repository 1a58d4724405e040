/*
 * One springboard tile holding its view, its image view and enabled and disabled icons; subclasses
 * apply active and enabled.
 */
namespace Selbevio.UI
{
	public abstract class SpringboardItem<TView, TImageView, TIcon>
	{
		protected TImageView image_view;

		public TView View { get; set; }
		public TIcon EnabledIcon { get; set; }
		public TIcon DisabledIcon { get; set; }

		public abstract TImageView ImageView { get; }
		public abstract bool IsActive { set; }
		public abstract bool IsEnabled { set; }
	}
}
