namespace BestHTTP.Forms
{
    /// <summary>
    /// Data of the added fields defines how Best HTTP will encode the data when sending.
    /// </summary>
    public enum HTTPFormUsage
    {
        /// <summary>
        /// Automatic selection of mode. UrlEncoded will be used when no file is added to the form. If there's at least one file added, Mulitpart mode will be used.
        /// </summary>
        Automatic,

        /// <summary>
        /// Data will be url encoded
        /// </summary>
        UrlEncoded,

        /// <summary>
        /// Data will be sent as a Multipart form
        /// </summary>
        Multipart,

        /// <summary>
        /// Like UrlEncoded, but uses UnityEngine.WWW, for compatibility with Unity-web player
        /// </summary>
        Unity
    }
}
