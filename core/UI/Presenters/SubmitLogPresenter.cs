/*
 * When the view asks, shows a dialog with one text field. Confirm reads that field and sends the
 * log through the registered LogSubmitterBase. The view is told when sending starts and, on the
 * main thread, when it finishes.
 */
using System;
using Selbevio.UI.Views;
using Vernacular;

namespace Selbevio.UI.Presenters
{
	// Asks what went wrong, then sends the diagnostic report with that text.
	public class SubmitLogPresenter : Presenter<ISubmitLogView>
	{
		public SubmitLogPresenter (ISubmitLogView view) : base (view)
		{
			view.SubmitLogActivated += OnSubmitLogActivated;
		}

		protected override void OnDispose ()
		{
			View.SubmitLogActivated -= OnSubmitLogActivated;
		}

		void OnSubmitLogActivated (object sender, EventArgs args)
		{
			// The name "problem" is the key that Field reads back from the dialog's fields.
			var field = new DialogInputField { Name = "problem", Hint = Catalog.GetString ("Please explain your problem.") };
			DialogManager.Show (Catalog.GetString ("Submit Log"), null, new System.Collections.Generic.Dictionary<DialogButtonType, DialogButtonAttributes> {
				{ DialogButtonType.Confirm, new DialogButtonAttributes { Title = Catalog.GetString ("Submit Log"), Activated = (s, e) => Submit (Field (e)) } },
				{ DialogButtonType.Cancel, new DialogButtonAttributes { Title = Catalog.GetString ("Cancel") } }
			}, new[] { field }, true);
		}

		/// <summary>
		/// Returns null when the args, their fields or the "problem" entry are missing.
		/// </summary>
		static string Field (DialogButtonEventArgs e)
		{
			string text;
			return e != null && e.Fields != null && e.Fields.TryGetValue ("problem", out text) ? text : null;
		}

		void Submit (string problem)
		{
			var submitter = ImplementationContainer<LogSubmitterBase>.Implementation;
			// With no registered submitter nothing is sent, and the view is not told anything
			// started.
			if (submitter == null)
				return;
			View.OnSubmitLogStarted ();
			// A null or empty description is sent as "(no description)"; the finish callback is
			// moved to the main thread before the view is told.
			submitter.SubmitLog ("User log: " + Session.Email, String.IsNullOrEmpty (problem) ? "(no description)" : problem,
				ok => OnMain (() => View.OnSubmitLogFinished (ok)));
		}
	}
}
