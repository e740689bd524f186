// Stand-in for the BestHTTP asset's HTTPResponse class: the status code and body of a finished request.
namespace BestHTTP
{
    public class HTTPResponse
    {
        public int StatusCode { get; private set; }

        public string DataAsText { get; private set; }

        internal HTTPResponse(int statusCode, string dataAsText)
        {
            StatusCode = statusCode;
            DataAsText = dataAsText;
        }
    }
}
