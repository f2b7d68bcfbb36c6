// Stand-in for AWSSDK v2's Amazon.AWSClientFactory (absent from the served AWSSDK 3.x): builds the client with v2's default region.
using Amazon.S3;

namespace Amazon
{
    public static class AWSClientFactory
    {
        public static IAmazonS3 CreateAmazonS3Client(string awsAccessKey, string awsSecretAccessKey)
        {
            return new AmazonS3Client(awsAccessKey, awsSecretAccessKey, RegionEndpoint.USEast1);
        }
    }
}
