using System;
using System.Collections.Generic;
using System.Linq;
using Selbevio.Data;
using Selbevio.Player;
using Selbevio.UI.Views;
using Vernacular;

namespace Selbevio.UI.Presenters
{
	// This device's play queue in the order it plays (shuffled or not); a row plays its track. Only
	// the signed-in user's own profile offers it, so the user key names nothing else.
	public class QueuePresenter : ListModelPresenter<IQueueView, ObjectModel>
	{
		int[] order = new int[0];

		public QueuePresenter (string userKey, IQueueView view) : base (view, 0)
		{
			EmptyText = Catalog.GetString ("Your queue is empty.");
			SelbevioPlayerFrontend.PlaySequenceChanged += OnPlaySequenceChanged;
			Load (ListLoadType.Reload, 0);
		}

		protected override void OnDispose ()
		{
			base.OnDispose ();
			SelbevioPlayerFrontend.PlaySequenceChanged -= OnPlaySequenceChanged;
		}

		protected override void Fetch (int offset, int count, Action<IEnumerable<ObjectModel>> loaded, Action<string> failed)
		{
			var sequence = SelbevioPlayerFrontend.PlaySequence;
			var tracks = sequence.Tracks;
			order = sequence.Order.ToArray ();
			loaded (order.Select (i => (ObjectModel)tracks[i]).ToList ());
		}

		protected override void OnItemActivated (object sender, int index, ObjectModel item)
		{
			if (index >= 0 && index < order.Length)
				SelbevioPlayerFrontend.PlayIndex (order[index]);
		}

		void OnPlaySequenceChanged (object sender, EventArgs args)
		{
			OnMain (() => Load (ListLoadType.Reload, 0));
		}
	}
}
