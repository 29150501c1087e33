/*
 * Runs the client against a fresh catalog server on a free loopback port for each test, and calls
 * Update by hand through Pump as a frame loop would. Tests that must see headers or a silent
 * server point the client with Initialize at a local HttpListener, which records each request's
 * headers in _seen. Run pumps for up to a minute and requires the task to have ended. Pump alone
 * is used where a task must still be pending after a set time.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using SolmeNex.GraphQL;
using SolmeNex.GraphQL.ClientInterface;
using Xunit;

public class CatalogClientTests : IDisposable
{
    private readonly CatalogServer _server;
    private readonly RecordingEvents _events = new RecordingEvents();
    private readonly ConcurrentQueue<NameValueCollection> _seen = new ConcurrentQueue<NameValueCollection>();
    private readonly IGraphQLClient _client = new CatalogClient();

    public CatalogClientTests()
    {
        var prefix = FreePrefix();
        _server = new CatalogServer(prefix);
        _client.Initialize(prefix, "token", new Dictionary<string, string>(), _events);
    }

    public void Dispose()
    {
        _server.Dispose();
    }

    [Fact]
    public async Task QueryMutateAndViewModelGoThroughTheServer()
    {
        // The id is not owned before the grant, because the server counts an id as owned only
        // after grantEntitlement has stored it.
        Assert.False((await Run(Query("a"))).Entitlement.Owned);
        Assert.NotNull(await Run(_client.Mutate(new GrantEntitlementMutation("a"))));
        Assert.True((await Run(_client.Query<EntitlementResponse, OwnedView>(new EntitlementQuery("a")))).Owned);
        // Each of the three requests is logged once, in the order the requests finished.
        Assert.Equal(new[] { "succeeded", "succeeded", "succeeded" }, _events.Heard);
    }

    [Fact]
    public async Task ServerErrorAndNetworkFailureFailTheTask()
    {
        // A null id breaks the non-null ID! variable, so the server answers with errors and Post
        // raises a plain Exception that carries the first error's message.
        var invalid = await Assert.ThrowsAsync<Exception>(() => Run(Query(null)));
        Assert.Contains("Variable '$id' is invalid", invalid.Message);
        // Pointing the client at a port nobody listens on makes the send itself fail, with
        // HttpRequestException.
        _client.Initialize(FreePrefix(), "token", new Dictionary<string, string>(), _events);
        await Assert.ThrowsAsync<HttpRequestException>(() => Run(Query("a")));
        Assert.Equal(new[] { "Exception", "HttpRequestException" }, _events.Heard);
    }

    [Fact]
    public async Task TokenAndCustomHeadersReachTheServer()
    {
        using var listener = Listen(true);
        _client.Initialize(listener.Prefixes.First(), "secret", new Dictionary<string, string> { ["X-App"] = "one" }, _events);
        await Run(Query("a"));
        // The header dictionary is replaced, not merged, so X-App is gone from the second request.
        _client.SetCustomAppHeaders(new Dictionary<string, string> { ["X-Other"] = "two" });
        await Run(Query("a"));
        var headers = _seen.ToArray();
        Assert.Equal("Bearer secret", headers[0]["Authorization"]);
        Assert.Equal("one", headers[0]["X-App"]);
        Assert.Null(headers[1]["X-App"]);
        Assert.Equal("two", headers[1]["X-Other"]);
    }

    [Fact]
    public async Task UnansweredRequestIsRetriedThenTimesOutAndResetRestoresItsTries()
    {
        using var listener = Listen(false);
        _client.Initialize(listener.Prefixes.First(), "token", new Dictionary<string, string>(), _events);
        var request = new EntitlementQuery("a");
        // The listener never answers, so each attempt times out after BaseTimeoutMs and the last
        // one fails the task after MaxRequestTries posts.
        await Assert.ThrowsAsync<TimeoutException>(() => Run(_client.Query<EntitlementResponse>(request)));
        Assert.Equal(Defines.MaxRequestTries, _seen.Count);
        await _client.ResetRequestForUserInitiatedRetryAsync(request);
        var again = _client.Query<EntitlementResponse>(request);
        // After the reset the same object starts again from zero tries. Within BaseTimeoutMs plus
        // two seconds, the first attempt and one retry are posted, which gives two more requests
        // and no result yet.
        await Pump(again, Defines.BaseTimeoutMs + 2000);
        Assert.False(again.IsCompleted);
        Assert.Equal(Defines.MaxRequestTries + 2, _seen.Count);
    }

    [Fact]
    public async Task PausedQueueHoldsRequestsUntilResumed()
    {
        _client.PauseRequestQueue();
        var query = Query("a");
        // Updates made while the queue is paused post nothing, so the task cannot end.
        await Pump(query, 300);
        Assert.False(query.IsCompleted);
        _client.ResumeRequestQueue();
        await Run(query);
    }

    [Fact]
    public async Task SuspendFailsExclusiveRequestsAtOnceAndHoldsOthers()
    {
        _client.OnApplicationSuspended();
        // ExclusiveEntitlementQuery carries the attribute, so Send fails it at once without any
        // Update.
        await Assert.ThrowsAsync<ApplicationSuspendedException>(() => _client.Query<EntitlementResponse>(new ExclusiveEntitlementQuery("a")));
        var plain = Query("a");
        await Pump(plain, 300);
        Assert.False(plain.IsCompleted);
        _client.OnApplicationResumed();
        await Run(plain);
    }

    [Fact]
    public async Task OfflineOrUninitializedClientFailsAtOnce()
    {
        // A client that was never initialized has no HttpClient, so Send fails the request before
        // queuing it.
        await Assert.ThrowsAsync<NotInitializedException>(() => new CatalogClient().Query<EntitlementResponse>(new EntitlementQuery("a")));
        _client.SetApplicationOffline();
        await Assert.ThrowsAsync<OfflineException>(() => Query("a"));
        _client.SetApplicationOnline();
        await Run(Query("a"));
    }

    private Task<EntitlementResponse> Query(string id)
    {
        return _client.Query<EntitlementResponse>(new EntitlementQuery(id));
    }

    private async Task<T> Run<T>(Task<T> task)
    {
        // The wait is capped at a minute, and the assertion below fails the test if the task is
        // still running then.
        await Pump(task, 60000);
        Assert.True(task.IsCompleted);
        return await task;
    }

    // Calls Update as a frame loop would, until the task ends or time is up.
    private async Task Pump(Task task, int milliseconds)
    {
        var clock = Stopwatch.StartNew();
        while (!task.IsCompleted && clock.ElapsedMilliseconds < milliseconds)
        {
            _client.Update(0.01f);
            await Task.Delay(10);
        }
    }

    // A loopback listener that records each request's headers and answers empty data, or never.
    private HttpListener Listen(bool answer)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add(FreePrefix());
        listener.Start();
        _ = Task.Run(async () =>
        {
            while (true)
            {
                var context = await listener.GetContextAsync();
                // Headers are recorded before the choice to answer, so a silent listener still
                // counts every post.
                _seen.Enqueue(context.Request.Headers);
                if (!answer) continue;
                var body = Encoding.UTF8.GetBytes("{\"data\":{}}");
                await context.Response.OutputStream.WriteAsync(body);
                context.Response.Close();
            }
        });
        return listener;
    }

    private static string FreePrefix()
    {
        // Binding port 0 makes the system choose a free port, which is released again for
        // HttpListener to take.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return $"http://127.0.0.1:{port}/";
    }
}
