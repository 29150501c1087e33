/*
 * Runs GraphQL requests as HTTP POSTs that a frame loop drives. Send registers a completion source
 * for each request in _pending and adds an attempt, then either fails the request at once or puts
 * it in _queue. Each Update posts the queued requests unless the queue is paused or the
 * application is suspended. It then checks every pending request: a finished attempt completes the
 * request's task, an unanswered attempt past BaseTimeoutMs is queued again as a new attempt, and
 * the last allowed attempt fails with TimeoutException. A posted request's task is completed only
 * inside Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SolmeNex.GraphQL.ClientInterface;

namespace SolmeNex.GraphQL
{
    /// <summary>
    /// Posts each request to the endpoint; Update sends, retries and completes them.
    /// </summary>
    public class CatalogClient : IGraphQLClient
    {
        /// <summary>
        /// Null until Initialize, and Update and Send treat null as not initialized. Each
        /// Initialize replaces it and leaves _queue, _pending and the flags as they were.
        /// </summary>
        private HttpClient _http;
        private string _endpoint;
        private string _accessToken;
        /// <summary>
        /// The dictionary is stored, not copied, and Post reads it at send time, so a request uses
        /// the headers set when it goes out, not when it was queued.
        /// </summary>
        private Dictionary<string, string> _customAppHeaders;
        private IGraphQLClientEvents _logger;
        private bool _paused;
        private bool _suspended;
        /// <summary>
        /// Only Send reads this flag, so requests that were already queued are still posted after
        /// going offline.
        /// </summary>
        private bool _offline;
        private readonly List<Request> _queue = new List<Request>();
        private readonly Dictionary<Request, TaskCompletionSource<JToken>> _pending = new Dictionary<Request, TaskCompletionSource<JToken>>();

        public void Initialize(string endpoint, string accessToken, Dictionary<string, string> customAppHeaders, IGraphQLClientEvents logger)
        {
            _http = new HttpClient();
            _endpoint = endpoint;
            _accessToken = accessToken;
            _customAppHeaders = customAppHeaders;
            _logger = logger;
        }

        public void SetCustomAppHeaders(Dictionary<string, string> customAppHeaders)
        {
            _customAppHeaders = customAppHeaders;
        }

        public void Update(float deltaTime)
        {
            if (_http == null) return;
            if (!_paused && !_suspended)
            {
                foreach (var request in _queue) _ = Post(request);
                _queue.Clear();
            }
            // ToList takes a copy because Finish removes entries from _pending, and a Dictionary
            // that changes while it is enumerated throws.
            foreach (var request in _pending.Keys.ToList())
            {
                // The age is measured from the attempt's started time. With a MaxRequestTries of
                // 3, attempts 1 and 2 each time out and are queued again, and the timeout of
                // attempt 3 fails the task, so the server sees at most 3 posts.
                var attempt = request.LatestAttempt;
                // Only the latest attempt counts. Post captured its own attempt before sending, so
                // a late answer to an abandoned attempt finishes that old attempt and is ignored
                // here.
                if (request.HasCompletedRequest)
                    Finish(request, attempt.exception == null ? JObject.Parse(attempt.rawResponseData)["data"] : null, attempt.exception);
                else if ((DateTime.Now - attempt.started).TotalMilliseconds <= Defines.BaseTimeoutMs) continue;
                else if (request.attempts.Count >= Defines.MaxRequestTries) Finish(request, null, new TimeoutException());
                else
                {
                    // A retry is a new attempt, sent by the next Update that may send.
                    request.attempts.Add(new AttemptData());
                    // A request that a pause or suspend still holds in _queue can time out too,
                    // and Contains keeps it from being posted twice.
                    if (!_queue.Contains(request)) _queue.Add(request);
                }
            }
        }

        public Task<TDomainModel> Query<TDomainModel>(IQueryRequest request) where TDomainModel : class, IGraphQLModel
        {
            return Send<TDomainModel>((Request)request);
        }

        public async Task<TViewModel> Query<TDomainModel, TViewModel>(IQueryRequest request) where TDomainModel : class, IGraphQLModel where TViewModel : class
        {
            // The parsed domain model is passed to the view model's constructor, so TViewModel
            // needs a public constructor that takes that one argument, as OwnedView has.
            return (TViewModel)Activator.CreateInstance(typeof(TViewModel), await Query<TDomainModel>(request));
        }

        public Task<TDomainModel> Mutate<TDomainModel>(IMutationRequest request) where TDomainModel : class, IGraphQLModel
        {
            return Send<TDomainModel>((Request)request);
        }

        public async Task<TViewModel> Mutate<TDomainModel, TViewModel>(IMutationRequest request) where TDomainModel : class, IGraphQLModel where TViewModel : class
        {
            return (TViewModel)Activator.CreateInstance(typeof(TViewModel), await Mutate<TDomainModel>(request));
        }

        public Task ResetRequestForUserInitiatedRetryAsync(Request request)
        {
            // Clearing the list restarts the count that Update compares with MaxRequestTries.
            // Without this, a request that has already timed out would fail at its first timeout
            // when it is sent again.
            request.attempts.Clear();
            return Task.CompletedTask;
        }

        public void PauseRequestQueue()
        {
            _paused = true;
        }

        public void ResumeRequestQueue()
        {
            _paused = false;
        }

        public void OnApplicationSuspended()
        {
            _suspended = true;
        }

        public void OnApplicationResumed()
        {
            _suspended = false;
        }

        public void SetApplicationOnline()
        {
            _offline = false;
        }

        public void SetApplicationOffline()
        {
            _offline = true;
        }

        /// <summary>
        /// Queues the request with a new attempt, unless a rule fails it at once.
        /// </summary>
        private async Task<T> Send<T>(Request request)
        {
            // Both the source and the attempt are registered before any check, because Finish
            // looks up _pending[request] and LatestAttempt and would throw without them.
            var completion = new TaskCompletionSource<JToken>();
            _pending[request] = completion;
            request.attempts.Add(new AttemptData());
            // These failures finish the request before it is awaited, so the returned task is
            // already faulted.
            if (_http == null) Finish(request, null, new NotInitializedException());
            else if (_offline) Finish(request, null, new OfflineException());
            else if (_suspended && request.GetType().IsDefined(typeof(ExclusiveFetchRequestAttribute), true))
                Finish(request, null, new ApplicationSuspendedException());
            else _queue.Add(request);
            return (await completion.Task).ToObject<T>();
        }

        /// <summary>
        /// Sends the latest attempt and finishes it; its exception is the first error or the failure.
        /// </summary>
        private async Task Post(Request request)
        {
            var attempt = request.LatestAttempt;
            try
            {
                var body = JsonConvert.SerializeObject(new { query = request.Query, variables = request.Variables });
                var message = new HttpRequestMessage(HttpMethod.Post, _endpoint) { Content = new StringContent(body, Encoding.UTF8, "application/json") };
                message.Headers.Authorization = new AuthenticationHeaderValue("Bearer", _accessToken);
                foreach (var header in _customAppHeaders) message.Headers.Add(header.Key, header.Value);
                var response = await _http.SendAsync(message);
                var json = await response.Content.ReadAsStringAsync();
                attempt.RegisterRawResponseData(json);
                var errors = JObject.Parse(json)["errors"];
                // Only the first error's message is kept, as a plain Exception. The HTTP status is
                // not checked, so the body alone decides failure.
                if (errors != null) throw new Exception((string)errors[0]["message"]);
            }
            catch (Exception e)
            {
                // An attempt that Finish has already ended, for example after a timeout, keeps the
                // exception recorded there.
                if (!attempt.IsFinished()) attempt.RegisterException(e);
            }
            attempt.FinishAttempt();
        }

        /// <summary>
        /// Ends the request: its latest attempt, the logger and the task that Query or Mutate returned.
        /// </summary>
        private void Finish(Request request, JToken data, Exception exception)
        {
            var attempt = request.LatestAttempt;
            if (exception != null && attempt.exception == null) attempt.RegisterException(exception);
            attempt.FinishAttempt();
            var completion = _pending[request];
            _pending.Remove(request);
            _queue.Remove(request);
            if (exception != null)
            {
                _logger?.OnRequestFailed(request, exception);
                completion.SetException(exception);
                return;
            }
            _logger?.OnRequestSucceeded(request);
            completion.SetResult(data);
        }
    }
}
