// Stand-in for the AWS SDK for Unity: the result a service callback receives.
using System;

namespace Amazon.Runtime
{
    public delegate void AmazonServiceCallback<TRequest, TResponse>(AmazonServiceResult<TRequest, TResponse> responseObject);

    public class AmazonServiceResult<TRequest, TResponse>
    {
        public AmazonServiceResult(TRequest request, TResponse response, Exception exception)
        {
            Request = request;
            Response = response;
            Exception = exception;
        }

        public TRequest Request { get; private set; }

        public TResponse Response { get; private set; }

        /// <summary>
        /// Null when the call succeeded.
        /// </summary>
        public Exception Exception { get; private set; }
    }
}
