namespace BestHTTP.Authentication
{
    /// <summary>
    /// List of known Authentication types. Check http://www.iana.org/assignments/http-authschemes/http-authschemes.xhtml for the available values.
    /// </summary>
    public enum AuthenticationTypes
    {
        /// <summary>
        /// Unknown authentication type.
        /// </summary>
        Unknown,

        /// <summary>
        /// Basic HTTP authentication.
        /// </summary>
        Basic,

        /// <summary>
        /// Digest HTTP authentication.
        /// </summary>
        Digest
    }
}
