namespace SolmeNex.GraphQL.ClientInterface
{
    /// <summary>
    /// A Request that IGraphQLClient.Query takes.
    /// </summary>
    public interface IQueryRequest
    {
    }
}
