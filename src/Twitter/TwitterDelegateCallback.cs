namespace Twitter
{
    /// <summary>
    /// Callback for Request Token
    /// </summary>
    public delegate void RequestTokenCallback(bool success, RequestTokenResponse response);

    /// <summary>
    /// callback for Access Token
    /// </summary>
    public delegate void AccessTokenCallback(bool success, AccessTokenResponse response);

    /// <summary>
    /// Callback for Post Tweet
    /// </summary>
    public delegate void PostTweetCallback(bool success);
}
