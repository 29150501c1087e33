using System;

namespace SolmeNex.GraphQL.ClientInterface
{
    /// <summary>
    /// Exception returned when a request is initiated, while the application is suspended.
    ///
    /// Any request which is `Exclusive` will fail immediately when sent while the
    /// application is suspended.
    /// </summary>
    public class ApplicationSuspendedException : Exception
    {
        /// <summary>
        /// Standard exception constructors; the type itself carries the meaning, so callers can
        /// catch it apart from other failures.
        /// </summary>
        public ApplicationSuspendedException() { }
        public ApplicationSuspendedException(string message) : base(message) { }
        public ApplicationSuspendedException(string message, Exception inner) : base(message, inner) { }
    }
}
