// Stand-in for the AWS SDK for Unity: an S3 client that keeps each bucket in a folder on this
// machine (under AWS_S3_STUB_PATH if set, else <persistentDataPath>/s3) and each object in a
// file named by its key. Metadata is kept under ".meta/<bucket>/<key>". Callbacks run on the
// main thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Amazon.Runtime;
using Amazon.S3.Model;
using UnityEngine;

namespace Amazon.S3
{
    public class AmazonS3Client
    {
        private const string MetadataHeaderPrefix = "x-amz-meta-";
        private readonly string _root;

        /// <summary>
        /// Credentials and region are ignored in this stub; the SDK's client uses them to sign and
        /// address its requests.
        /// </summary>
        public AmazonS3Client(AWSCredentials credentials, RegionEndpoint region)
        {
            _root = Environment.GetEnvironmentVariable("AWS_S3_STUB_PATH");
            if (string.IsNullOrEmpty(_root))
                _root = Path.Combine(Application.persistentDataPath, "s3");
        }

        public void GetObjectAsync(string bucketName, string key, AmazonServiceCallback<GetObjectRequest, GetObjectResponse> callback)
        {
            var request = new GetObjectRequest { BucketName = bucketName, Key = key };
            Run(request, callback, () =>
            {
                var path = Path.Combine(_root, bucketName, key);
                if (!File.Exists(path))
                    throw new AmazonS3Exception("The specified key does not exist.", "NoSuchKey");
                var headers = new Dictionary<string, List<string>>();
                var metadataPath = Path.Combine(_root, ".meta", bucketName, key);
                if (File.Exists(metadataPath))
                {
                    foreach (var line in File.ReadAllLines(metadataPath))
                    {
                        var separator = line.IndexOf(": ", StringComparison.Ordinal);
                        if (separator > 0)
                            headers[MetadataHeaderPrefix + line.Substring(0, separator)] = new List<string> { line.Substring(separator + 2) };
                    }
                }
                return new GetObjectResponse { ResponseStream = new MemoryStream(File.ReadAllBytes(path)), Headers = headers };
            });
        }

        public void PostObjectAsync(PostObjectRequest request, AmazonServiceCallback<PostObjectRequest, PostObjectResponse> callback)
        {
            Run(request, callback, () =>
            {
                var path = Path.Combine(_root, request.Bucket, request.Key);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using (var file = File.Create(path))
                    request.InputStream.CopyTo(file);
                var metadataPath = Path.Combine(_root, ".meta", request.Bucket, request.Key);
                Directory.CreateDirectory(Path.GetDirectoryName(metadataPath));
                File.WriteAllLines(metadataPath, (request.Metadata ?? new Dictionary<string, string>()).Select(m => m.Key + ": " + m.Value));
                return new PostObjectResponse { StatusCode = request.SuccessActionStatus };
            });
        }

        public void ListObjectsAsync(string bucketName, string prefix, AmazonServiceCallback<ListObjectsRequest, ListObjectsResponse> callback)
        {
            var request = new ListObjectsRequest { BucketName = bucketName, Prefix = prefix };
            Run(request, callback, () =>
            {
                var folder = Path.Combine(_root, bucketName);
                var files = Directory.Exists(folder) ? Directory.GetFiles(folder, "*", SearchOption.AllDirectories) : new string[0];
                var objects = files
                    .Select(f => new S3Object { BucketName = bucketName, Key = Path.GetRelativePath(folder, f).Replace('\\', '/'), Size = new FileInfo(f).Length })
                    .Where(o => o.Key.StartsWith(prefix ?? string.Empty, StringComparison.Ordinal))
                    .OrderBy(o => o.Key, StringComparer.Ordinal)
                    .ToList();
                return new ListObjectsResponse { S3Objects = objects };
            });
        }

        /// <summary>
        /// Does the work now and hands its response, or the exception it raised, to the callback.
        /// </summary>
        private static void Run<TRequest, TResponse>(TRequest request, AmazonServiceCallback<TRequest, TResponse> callback, Func<TResponse> work)
            where TResponse : class
        {
            TResponse response = null;
            Exception exception = null;
            try
            {
                // The work runs at once on the calling thread, so each Async method has finished
                // its file work before it returns; the SDK's client sends the request over the
                // network and returns first.
                response = work();
            }
            catch (Exception e)
            {
                exception = e;
            }
            if (callback != null)
                UnityInitializer.RunOnMainThread(() => callback(new AmazonServiceResult<TRequest, TResponse>(request, response, exception)));
        }
    }
}
