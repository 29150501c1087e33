using System;

namespace SolmeNex.GraphQL.ClientInterface
{
    /// <summary>
    /// The logger given to IGraphQLClient.Initialize; it hears how each request ended.
    /// </summary>
    public interface IGraphQLClientEvents
    {
        void OnRequestSucceeded(Request request);
        void OnRequestFailed(Request request, Exception exception);
    }
}
