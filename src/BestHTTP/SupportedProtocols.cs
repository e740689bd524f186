/*
 * Internal enum that tells HTTP and WebSocket apart as the two protocol kinds.
 */
namespace BestHTTP
{
    internal enum SupportedProtocols
    {
        HTTP,
        WebSocket,
    }
}
