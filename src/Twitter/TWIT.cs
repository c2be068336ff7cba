/*
 * Plain data holders for a request token and secret, and for an access token with the user's id
 * and screen name.
 */
namespace Twitter {
    public class RequestTokenResponse {
        public string Token { get; set; }
        public string TokenSecret { get; set; }
    }
    
    public class AccessTokenResponse {
        public string Token { get; set;}
        public string TokenSecret { get; set; }
        public string UserId { get; set; }
        public string ScreenName { get; set; }
    }
}
