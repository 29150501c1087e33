using System.Collections.Generic;
using System.Threading.Tasks;

namespace SolmeNex.GraphQL.ClientInterface
{
    /// <summary>
    /// Default interface methods require C# 8, which .NET Standard 2.1 provides; implementers only
    /// need to supply the generic Query and Mutate.
    /// </summary>
    public interface IGraphQLClient
    {

        /// <summary>
        /// Query an object, such as an entitlement, as described in the comments above.
        /// </summary>
        /// <param name="request">The Request Object for this query</param>
        public Task<EmptyResponseObject> Query(IQueryRequest request)
        {
            // Falls through to the generic overload, so the response body is parsed into an empty
            // model and only success or failure reaches the caller.
            return Query<EmptyResponseObject>(request);
        }


        /// <summary>
        /// Mutate an object, such as an entitlement, as described in the comments above.
        /// </summary>
        /// <param name="request">Mutation Request Object</param>
        public Task<EmptyResponseObject> Mutate(IMutationRequest request)
        {
            return Mutate<EmptyResponseObject>(request);
        }

        /// <summary>
        /// Other calls assume this has run first; the logger receives client events, and
        /// customAppHeaders are supplied here as well as through SetCustomAppHeaders.
        /// </summary>
        void Initialize(string endpoint, string accessToken, Dictionary<string, string> customAppHeaders, IGraphQLClientEvents logger);

        /// <summary>
        /// Must be called each frame during the application's update loop. 
        ///
        /// Does nothing if networking has failed to initialize or been shutdown.
        /// If networking is active, will (1) update network connections and manager (2) process
        /// pending requests/callbacks and (3) scan/cleanup pending requests and callbacks older
        /// than the timeout defined in Defines.
        /// </summary>
        /// <param name="deltaTime">Delta time since the last frame (Time.deltaTime)</param>
        void Update(float deltaTime);

        /// <summary>
        /// TDomainModel is the type the response is parsed into; the two-type overloads also return
        /// a TViewModel, which has no IGraphQLModel constraint.
        /// </summary>
        Task<TDomainModel> Query<TDomainModel>(IQueryRequest request) where TDomainModel : class, IGraphQLModel;
        Task<TViewModel> Query<TDomainModel, TViewModel>(IQueryRequest request) where TDomainModel : class, IGraphQLModel where TViewModel : class;
        Task<TDomainModel> Mutate<TDomainModel>(IMutationRequest request) where TDomainModel : class, IGraphQLModel;
        Task<TViewModel> Mutate<TDomainModel, TViewModel>(IMutationRequest request) where TDomainModel : class, IGraphQLModel where TViewModel : class;
        
        /// <summary>
        /// Resets the request so it can be retried by the process of user-initiated retrying.
        /// </summary>
        Task ResetRequestForUserInitiatedRetryAsync(Request request);

        /// <summary>
        /// Pauses the process of sending queued network requests to the server. Please keep in
        /// mind that this does not pause _all_ interactions with the server, merely the GraphQL
        /// client's automatic submitting of queued requests.
        ///
        /// Also note that paused network requests will be discarded if the continue request is made
        /// after the request's arguments exceed whatever timeout is permitted (generally around 30
        /// seconds).
        /// </summary>
        void PauseRequestQueue();
        /// <summary>
        /// Counterpart to PauseRequestQueue; queued requests resume sending from this point on.
        /// </summary>
        void ResumeRequestQueue();

        /// <summary>
        /// Called when the application is suspended, in order to perform any necessary teardown
        /// work with the client.
        /// </summary>
        void OnApplicationSuspended();

        /// <summary>
        /// Called when the application is resumed, in order to perform any necessary setup
        /// work with the client.
        /// </summary>
        void OnApplicationResumed();

        /// <summary>
        /// Paired with SetApplicationOffline; while offline, requests covered by the offline rule
        /// fail with OfflineException.
        /// </summary>
        void SetApplicationOnline();

        void SetApplicationOffline();

        /// <summary>
        /// Default body is empty, so a client that does not override it silently ignores header
        /// changes after Initialize.
        /// </summary>
        public void SetCustomAppHeaders(Dictionary<string, string> customAppHeaders)
        {
            //this intentionally does not do anything and instead needs to be implemented on the
            //CatalogClient directly (i.e. could eventually replace this default implementation) if this functionality gets perma-added to the GraphQL client
        }
    }
}
