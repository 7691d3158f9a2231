/*
 * A text response with no fields beyond those parsed by TextResponse.
 */
namespace Talrenix.Cqs.Protocol
{
    public class EmptyResponse : TextResponse
    {
        public EmptyResponse(string data)
            : base(data)
        {
        }
    }
}
