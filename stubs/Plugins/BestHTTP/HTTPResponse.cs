// Stand-in for BestHTTP's HTTPResponse: the status code and body of an answered request.
using System.Text;

namespace BestHTTP
{
    public class HTTPResponse
    {
        internal HTTPResponse(int statusCode, byte[] data)
        {
            StatusCode = statusCode;
            Data = data ?? new byte[0];
        }

        public int StatusCode { get; private set; }

        public byte[] Data { get; private set; }

        // The body as UTF-8 text.
        public string DataAsText
        {
            get { return Encoding.UTF8.GetString(Data); }
        }
    }
}
