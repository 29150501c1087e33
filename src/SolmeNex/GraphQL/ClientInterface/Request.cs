using System.Collections.Generic;

namespace SolmeNex.GraphQL.ClientInterface
{
    /// <summary>
    /// Base class of every request object: the GraphQL text and the variables sent for it, and
    /// the attempts made to send it.
    /// </summary>
    public abstract class Request
    {
        public string Query { get; }
        public Dictionary<string, object> Variables { get; }
        internal readonly List<AttemptData> attempts = new List<AttemptData>();

        protected Request(string query, Dictionary<string, object> variables)
        {
            Query = query;
            Variables = variables;
        }

        internal AttemptData LatestAttempt => attempts[attempts.Count - 1];

        /// <summary>
        /// True when the latest attempt has ended.
        /// </summary>
        public bool HasCompletedRequest => attempts.Count > 0 && LatestAttempt.IsFinished();
    }
}
