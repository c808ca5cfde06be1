// Stand-in for the AWS SDK for Unity: credentials are held, never sent anywhere.
using Amazon.Runtime;

namespace Amazon.Runtime
{
    public abstract class AWSCredentials
    {
    }

    public class BasicAWSCredentials : AWSCredentials
    {
        public BasicAWSCredentials(string accessKey, string secretKey)
        {
            AccessKey = accessKey;
            SecretKey = secretKey;
        }

        public string AccessKey { get; private set; }

        public string SecretKey { get; private set; }
    }
}

namespace Amazon.CognitoIdentity
{
    /// <summary>
    /// Cognito identity pool credentials; the stand-in asks no identity service.
    /// </summary>
    public class CognitoAWSCredentials : AWSCredentials
    {
        public CognitoAWSCredentials(string identityPoolId, RegionEndpoint region)
        {
            IdentityPoolId = identityPoolId;
            Region = region;
        }

        public string IdentityPoolId { get; private set; }

        public RegionEndpoint Region { get; private set; }
    }
}
