namespace BestHTTP
{
    /// <summary>
    /// List of known http methods
    /// </summary>
    public enum HTTPMethods
    {
        /// <summary>
        /// Get is 0, so an unset method value means GET.
        /// </summary>
        Get,

        Head,

        Post,

        Put,

        Delete,

        Patch
    }
}
