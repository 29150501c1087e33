using System;

namespace SolmeNex.GraphQL.ClientInterface
{
    /// <summary>
    /// Class the summarizes the attempt to send a request to a server.
    /// The request attribute's HasCompletedRequest just checks if ended has been set.
    /// </summary>
    internal class AttemptData
    {
        /// <summary>
        /// Set once in the constructor, so the start time is fixed at the moment the attempt object
        /// is created.
        /// </summary>
        public readonly DateTime started;
        /// <summary>
        /// UnixEpoch stands for not finished; IsFinished compares against it, so no extra flag is
        /// needed.
        /// </summary>
        private DateTime _ended = DateTime.UnixEpoch;
        private string _rawResponseData;
        private Exception _exception;

        public DateTime ended => _ended;
        public string   rawResponseData => _rawResponseData;
        public Exception       exception => _exception;

        public AttemptData()
        {
            started = DateTime.Now;
        }

        /// <summary>
        /// Called when the request got back some response.
        /// </summary>
        public void FinishAttempt()
        {
            // Only the first call counts; later responses cannot move the end time.
            if (IsFinished()) return;
            _ended = DateTime.Now;
        }

        /// <summary>
        /// Returns true if this attempt has ended.
        /// </summary>
        /// <returns>True if this attempt has ended.</returns>
        public bool IsFinished()
        {
            return _ended != DateTime.UnixEpoch;
        }

        /// <summary>
        /// Registers raw netowrk-level result string.
        /// </summary>
        /// <param name="json"></param>
        public void RegisterRawResponseData(string json)
        {
            // Each field accepts a single registration, and a second call throws rather than
            // overwriting. Passing null leaves the slot open, so a later call can still set it.
            if (_rawResponseData != null)
                throw new InvalidOperationException("Attempted to register response data, but data was already registered!");
            _rawResponseData = json;
        }
        
        /// <summary>
        /// Registers the final exception that resulted from processlng network results.
        /// </summary>
        public void RegisterException(Exception e)
        {
            // Same single-write rule as the response data, so the first exception recorded stays
            // as the final one.
            if (_exception != null)
                throw new InvalidOperationException("Attempted to register exception, but data was already registered!");
            _exception = e;
        }
    }
}
