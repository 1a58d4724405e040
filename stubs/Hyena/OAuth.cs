// Replacement for the Hyena library's OAuth 1.0a credentials, with the members the app and core call only.
namespace Hyena.Net.OAuth
{
    public class OAuth1aCredentials
    {
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string Token { get; set; }
        public string TokenSecret { get; set; }

        public bool IsAuthorized {
            get { return !string.IsNullOrEmpty (Token) && TokenSecret != null; }
        }
    }
}
