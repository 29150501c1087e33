/*
 * Records each outcome in order, as "succeeded" or the exception's type name, so tests can compare
 * the whole list.
 */
using System;
using System.Collections.Generic;
using SolmeNex.GraphQL.ClientInterface;

public class RecordingEvents : IGraphQLClientEvents
{
    public readonly List<string> Heard = new List<string>();

    public void OnRequestSucceeded(Request request)
    {
        Heard.Add("succeeded");
    }

    public void OnRequestFailed(Request request, Exception exception)
    {
        Heard.Add(exception.GetType().Name);
    }
}
