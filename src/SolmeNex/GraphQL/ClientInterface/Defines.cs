namespace SolmeNex.GraphQL.ClientInterface
{
    public class Defines {
        // How long before we retry a timed out request in miliseconds
        public const int BaseTimeoutMs = 8000;

        // How many retries before we error out the request for good
        public const int MaxRequestTries = 3;

        /// <summary>
        /// Longer limit for development servers; like the other timeouts it is in milliseconds.
        /// </summary>
        public const int DevServerTimeoutMs = 90000;
        protected const int DefaultTimeoutMs = 8000;
        protected const int DebugBuildAdditionalTimeoutMs = 2000;
    }
}
