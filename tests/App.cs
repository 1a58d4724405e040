using System;
using System.Linq;
using Device;
using ServiceStandIn;
using Xunit;

// One phone at a time: the Device waits for the whole .NET process to be idle.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace Selbevio.Tests
{
	// The service stand-in on a free loopback port and the app booted on the Device pointed at it,
	// driven with the commands a person types.
	public sealed class App : IDisposable
	{
		public readonly MusicServer Server = new MusicServer ();
		public readonly Phone Phone;

		public App (string dataDir = null, Action<MusicServer> prepare = null)
		{
			Server.Start ();
			prepare?.Invoke (Server);
			Phone = new Phone (Server.BaseUrl, dataDir);
		}

		// Runs the commands in turn and returns the screen after the last.
		public string Run (params string[] commands)
		{
			string screen = null;
			foreach (var command in commands)
				screen = Phone.Run (command);
			return screen;
		}

		// The screen once it shows the text: the app works on its own time (playback, downloads), so
		// this looks again every fifth of a second, for ten seconds at most.
		public string WaitFor (string text)
		{
			var screen = Run ("screen");
			for (int i = 0; i < 50 && !screen.Contains (text); i++)
				screen = Run ("wait 200");
			return screen;
		}

		public string SignIn (string email = "ann@example.com", string password = "secret1")
		{
			return Run ("tap sign_in_button", "type SignIn_Email " + email, "type SignIn_Password " + password, "tap SignIn_Button");
		}

		// Fills in the registration form that the last sign-up mail's link opens, up to Save.
		public string Register ()
		{
			var link = Server.Messages.Last ().Link;
			return Run ("intent activity -a android.intent.action.VIEW -d " + link,
				"type SignUpRegistration_FirstName Dora", "type SignUpRegistration_LastName Example",
				"type SignUpRegistration_Password secret4", "type SignUpRegistration_Confirm secret4",
				"type SignUpRegistration_Location Berlin", "type SignUpRegistration_Username dora",
				"tap SignUpRegistration_GenderButton", "dialog Female",
				"tap SignUpRegistration_BirthdateButton", "type 0 1990-05-17", "dialog Set");
		}

		public void Dispose ()
		{
			Phone.Dispose ();
			Server.Stop ();
		}
	}
}
