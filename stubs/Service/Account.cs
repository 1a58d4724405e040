// Stand-in for the music service: accounts (sign-in, sign-out, e-mail verification, registration, current user, the test-only subscription switch).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace ServiceStandIn
{
	// A message the service "sent": kept for tests and written to the log.
	public class Message
	{
		public string To { get; set; }
		public string Subject { get; set; }
		public string Body { get; set; }
		public string Link { get; set; }
		public string Code { get; set; }
	}

	public partial class MusicServer
	{
		readonly Dictionary<string, Account> sessions = new Dictionary<string, Account> ();
		readonly Dictionary<string, string> codes = new Dictionary<string, string> ();

		public List<Message> Messages { get; } = new List<Message> ();

		public Account FindUser (string email)
		{
			return Data.Users.FirstOrDefault (u => String.Equals (u.Email, email, StringComparison.OrdinalIgnoreCase));
		}

		// For a test's own C# call only; nothing over HTTP reaches it.
		public void SetSubscribed (string email, bool subscribed)
		{
			lock (sync) {
				var user = FindUser (email);
				if (user == null)
					throw new ArgumentException ("no such user: " + email);
				user.Subscribed = subscribed;
			}
		}

		// For a test's own C# call: the service ends every session of the user, so that the
		// client's next call is refused.
		public void EndSessions (string email)
		{
			lock (sync)
				foreach (var token in sessions.Where (p => p.Value == FindUser (email)).Select (p => p.Key).ToList ())
					sessions.Remove (token);
		}

		Account FindSession (string token)
		{
			Account user;
			return token != null && sessions.TryGetValue (token, out user) ? user : null;
		}

		object Me (Account user)
		{
			var json = (Dictionary<string, object>)ToJson (user);
			json ["email"] = user.Email;
			return json;
		}

		object SignedIn (Account user)
		{
			var token = NewSecret (32);
			sessions [token] = user;
			return new { token, user = Me (user) };
		}

		[Api]
		object SignIn (Request r)
		{
			var user = FindUser (r.Str ("email"));
			if (user == null || user.Password != r.Str ("password"))
				throw new ApiError ("InvalidCredentials", "The email address or password you entered is incorrect.");
			Write ("signed in " + user.Email);
			return SignedIn (user);
		}

		[Api]
		object SignOut (Request r)
		{
			return r.Token != null && sessions.Remove (r.Token);
		}

		[Api]
		object CurrentUser (Request r)
		{
			return Me (r.NeedUser ());
		}

		[Api]
		object VerifyEmail (Request r)
		{
			var email = (r.Str ("email") ?? "").Trim ();
			if (!Regex.IsMatch (email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
				throw new ApiError ("InvalidEmail", "Please enter a valid email address.");
			if (FindUser (email) != null)
				throw new ApiError ("EmailInUse", "An account already exists for " + email + ".");
			var code = NewSecret (8, "ABCDEFGHJKLMNPQRSTUVWXYZ23456789");
			codes [code] = email;
			var link = BaseUrl + "signup?code=" + code;
			Messages.Add (new Message {
				To = email, Subject = "Finish signing up", Code = code, Link = link,
				Body = "Open this link on your phone to finish signing up: " + link + "\nConfirmation code: " + code
			});
			Write ("message to " + email + ": " + link);
			return true;
		}

		string NeedCode (Request r)
		{
			string email;
			if (!codes.TryGetValue (r.Str ("code") ?? "", out email))
				throw new ApiError ("InvalidCode", "Invalid confirmation code");
			return email;
		}

		[Api]
		object ConfirmationCode (Request r)
		{
			return NeedCode (r);
		}

		[Api]
		object Register (Request r)
		{
			var email = NeedCode (r);
			var username = (r.Str ("username") ?? "").Trim ();
			if (String.IsNullOrWhiteSpace (r.Str ("firstName")) || String.IsNullOrWhiteSpace (r.Str ("lastName")))
				throw new ApiError ("InvalidField", "Please enter your first and last name.");
			if ((r.Str ("password") ?? "").Length < 6)
				throw new ApiError ("InvalidField", "The password you entered is too short.");
			if (username.Length < 3)
				throw new ApiError ("InvalidField", "The user name must have at least 3 characters.");
			if (Data.Users.Any (u => String.Equals (u.Username, username, StringComparison.OrdinalIgnoreCase)))
				throw new ApiError ("UsernameTaken", "The user name " + username + " is taken.");
			var user = new Account {
				Key = "s" + (Data.Users.Count + 1), Email = email, Password = r.Str ("password"), Username = username,
				FirstName = r.Str ("firstName").Trim (), LastName = r.Str ("lastName").Trim (), Location = r.Str ("location"),
				Gender = r.Str ("gender"), Birthdate = r.Str ("birthdate")
			};
			while (Find<object> (user.Key) != null)
				user.Key += "x";
			Data.Users.Add (user);
			AddItem (user.Key, user);
			codes.Remove (r.Str ("code"));
			Write ("registered " + email + " as " + user.Key);
			return SignedIn (user);
		}
	}
}
