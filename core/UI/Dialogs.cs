/*
 * Describes dialogs as data and routes dialog requests to a platform backend. DialogInfo holds one
 * dialog's kind, text, buttons keyed by role, input fields and whether it can be cancelled; the
 * abstract backend shows and hides dialogs and exposes the current one as a DialogInfo. The static
 * DialogManager looks the backend up in ImplementationContainer on every call and forwards to it,
 * so calls made while none is registered do nothing.
 */
using System;
using System.Collections.Generic;

namespace Selbevio.UI
{
	public enum DialogType { Message, Progress, WebView }

	/// <summary>
	/// First and One name the same value as Confirm, and Two the same as AlternateChoice, so either
	/// name finds the same entry in a buttons dictionary.
	/// </summary>
	public enum DialogButtonType { Confirm, AlternateChoice, Cancel, First = Confirm, One = Confirm, Two = AlternateChoice }

	public enum ToastType { Error }

	public class DialogButtonEventArgs : EventArgs
	{
		public DialogButtonEventArgs (int which, IDictionary<string, string> fields)
		{
			Which = which;
			Fields = fields;
		}

		public int Which { get; private set; }
		public IDictionary<string, string> Fields { get; private set; }
	}

	public class DialogButtonAttributes
	{
		public string Title { get; set; }
		public EventHandler<DialogButtonEventArgs> Activated { get; set; }
	}

	public class DialogInputField
	{
		public string Name { get; set; }
		public string Hint { get; set; }
		public string Value { get; set; }
	}

	public class DialogInfo
	{
		/// <summary>
		/// Keeps the collections as given, without copying, so later changes by the caller show
		/// through.
		/// </summary>
		public DialogInfo (DialogType type, string title, string message, IDictionary<DialogButtonType, DialogButtonAttributes> buttons,
			IList<DialogInputField> inputFields, bool canCancel)
		{
			DialogType = type;
			Title = title;
			Message = message;
			Buttons = buttons;
			InputFields = inputFields;
			CanCancel = canCancel;
		}

		public DialogType DialogType { get; private set; }
		public string Title { get; private set; }
		public string Message { get; private set; }
		public IDictionary<DialogButtonType, DialogButtonAttributes> Buttons { get; private set; }
		public IList<DialogInputField> InputFields { get; private set; }
		public bool CanCancel { get; private set; }
	}

	public abstract class DialogManagerImplementationBase
	{
		public abstract DialogInfo CurrentDialogInfo { get; }
		public abstract void Show (string title, string message, IDictionary<DialogButtonType, DialogButtonAttributes> buttons,
			IList<DialogInputField> inputFields, bool canCancel);
		public abstract void ShowProgress (string title);
		public abstract void ShowProgress (string title, int progress);
		public abstract void Cancel ();
		public abstract void Hide ();
		public abstract void Purge ();
		public abstract void Redisplay ();
		public abstract void ShowWebAlert (string title, string url, IDictionary<DialogButtonType, DialogButtonAttributes> buttons, bool canCancel);
		public abstract void ShowToast (ToastType type, string message);
	}

	public static class DialogManager
	{
		/// <summary>
		/// Read on every call, so a backend registered later is picked up.
		/// </summary>
		static DialogManagerImplementationBase Implementation {
			get { return ImplementationContainer<DialogManagerImplementationBase>.Implementation; }
		}

		public static void Show (string title, string message, bool canCancel)
		{
			// The shorter overloads pass null for buttons and input fields; what a null collection
			// shows is up to the backend.
			Show (title, message, null, canCancel);
		}

		public static void Show (string title, string message, IDictionary<DialogButtonType, DialogButtonAttributes> buttons, bool canCancel)
		{
			Show (title, message, buttons, null, canCancel);
		}

		public static void Show (string title, string message, IDictionary<DialogButtonType, DialogButtonAttributes> buttons,
			IList<DialogInputField> inputFields, bool canCancel)
		{
			Implementation?.Show (title, message, buttons, inputFields, canCancel);
		}

		public static void ShowWebAlert (string title, string url, bool canCancel)
		{
			// Web alerts sent from here never carry buttons.
			Implementation?.ShowWebAlert (title, url, null, canCancel);
		}

		public static void ShowToast (ToastType type, string message)
		{
			Implementation?.ShowToast (type, message);
		}

		public static void Cancel () { Implementation?.Cancel (); }
		public static void Hide () { Implementation?.Hide (); }
		public static void Purge () { Implementation?.Purge (); }
		public static void Redisplay () { Implementation?.Redisplay (); }
	}
}
