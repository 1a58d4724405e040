/*
 * Account calls: sign-in and registration answer with a token and the user, which ReadSignIn turns
 * into a SignInResult that also keeps the user's raw JSON. Sign-out, the current user, e-mail
 * verification and the confirmation-code check are single calls. Each goes through Call, so done
 * gets its result on a pool thread.
 */
using System;
using System.Globalization;
using System.Text.Json;
using Selbevio.Net;

namespace Selbevio.Data.API
{
	public class SignInResult
	{
		public string Token { get; set; }
		public User User { get; set; }
		public string Email { get; set; }
		public string UserJson { get; set; }
	}

	public class Registration
	{
		public string Code { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public string Password { get; set; }
		public string Location { get; set; }
		public string UserName { get; set; }
		public string Gender { get; set; }
		public DateTime Birthdate { get; set; }
	}

	public partial class WebService
	{
		static SignInResult ReadSignIn (JsonElement e)
		{
			// GetProperty throws when "user" is missing, so such an answer becomes an error result
			// rather than a null user.
			var user = e.GetProperty ("user");
			return new SignInResult { Token = e.Str ("token"), User = ModelReader.User (user), Email = user.Str ("email"), UserJson = user.GetRawText () };
		}

		public void SignIn (string email, string password, Action<SelbevioResult<SignInResult>> done)
		{
			Call ("SignIn", new { email, password }, ReadSignIn, done);
		}

		public void SignOut (Action<SelbevioResult<bool>> done)
		{
			// True only for a JSON true result; any other value reads as false.
			Call ("SignOut", null, e => e.ValueKind == JsonValueKind.True, done);
		}

		public void GetCurrentUser (Action<SelbevioResult<User>> done)
		{
			Call ("CurrentUser", null, ModelReader.User, done);
		}

		// The service sends the address a message with the confirmation code.
		public void VerifyEmail (string email, Action<SelbevioResult<bool>> done)
		{
			// Any successful answer counts as true; failures arrive through the result's error.
			Call ("VerifyEmail", new { email }, e => true, done);
		}

		// The e-mail address the code was sent to.
		public void CheckConfirmationCode (string code, Action<SelbevioResult<string>> done)
		{
			Call ("ConfirmationCode", new { code }, e => e.GetString (), done);
		}

		public void Register (Registration r, Action<SelbevioResult<SignInResult>> done)
		{
			// Birthdate is sent as an invariant yyyy-MM-dd string, for example 1990-03-07,
			// whatever the device culture.
			Call ("Register", new {
				code = r.Code, firstName = r.FirstName, lastName = r.LastName, password = r.Password, location = r.Location,
				username = r.UserName, gender = r.Gender, birthdate = r.Birthdate.ToString ("yyyy-MM-dd", CultureInfo.InvariantCulture)
			}, ReadSignIn, done);
		}
	}
}
