// Stand-in for the AWS SDK for Unity: S3 requests, responses and errors.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace Amazon.S3
{
    public enum S3CannedACL
    {
        Private,
        PublicRead,
        AuthenticatedRead
    }

    public class AmazonS3Exception : Exception
    {
        public AmazonS3Exception(string message, string errorCode) : base(message)
        {
            ErrorCode = errorCode;
        }

        /// <summary>
        /// S3's error code, e.g. "NoSuchKey".
        /// </summary>
        public string ErrorCode { get; private set; }
    }
}

namespace Amazon.S3.Model
{
    public class GetObjectRequest
    {
        public string BucketName { get; set; }

        public string Key { get; set; }
    }

    public class GetObjectResponse
    {
        public Stream ResponseStream { get; set; }

        /// <summary>
        /// Response headers; the object's metadata comes as "x-amz-meta-" headers.
        /// </summary>
        public Dictionary<string, List<string>> Headers { get; set; }
    }

    public class PostObjectRequest
    {
        public string Bucket { get; set; }

        public string Key { get; set; }

        public Stream InputStream { get; set; }

        public S3CannedACL CannedACL { get; set; }

        public Dictionary<string, string> Metadata { get; set; }

        /// <summary>
        /// The status S3 answers a successful post with.
        /// </summary>
        public HttpStatusCode SuccessActionStatus { get; set; } = HttpStatusCode.NoContent;
    }

    public class PostObjectResponse
    {
        public HttpStatusCode StatusCode { get; set; }
    }

    public class ListObjectsRequest
    {
        public string BucketName { get; set; }

        public string Prefix { get; set; }
    }

    public class ListObjectsResponse
    {
        public List<S3Object> S3Objects { get; set; }
    }

    public class S3Object
    {
        public string BucketName { get; set; }

        public string Key { get; set; }

        public long Size { get; set; }
    }
}
