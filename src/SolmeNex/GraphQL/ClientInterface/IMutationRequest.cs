namespace SolmeNex.GraphQL.ClientInterface
{
    /// <summary>
    /// A Request that IGraphQLClient.Mutate takes.
    /// </summary>
    public interface IMutationRequest
    {
    }
}
