/*
 * Prints to the console which request type succeeded, or failed and with what exception message,
 * for the client's events.
 */
using System;
using SolmeNex.GraphQL.ClientInterface;

public class ConsoleEvents : IGraphQLClientEvents
{
    public void OnRequestSucceeded(Request request)
    {
        Console.WriteLine($"[log] {request.GetType().Name} succeeded");
    }

    public void OnRequestFailed(Request request, Exception exception)
    {
        Console.WriteLine($"[log] {request.GetType().Name} failed: {exception.Message}");
    }
}
