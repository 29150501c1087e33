using System;

namespace SolmeNex.GraphQL.ClientInterface
{
    /// <summary>
    /// Returned in the case that any CatalogClient requests (or exclusive ones set via the
    /// request's attributes) are made while the application is offline.
    /// </summary>
    public class OfflineException : Exception
    {
        /// <summary>
        /// Standard exception constructors, so callers can tell an offline rejection apart from
        /// other request failures.
        /// </summary>
        public OfflineException() { }
        public OfflineException(string message) : base(message) { }
        public OfflineException(string message, Exception inner) : base(message, inner) { }
    }
}
