namespace SolmeNex.GraphQL.ClientInterface
{
    /// <summary>
    /// Marks a type that a response's data is parsed into.
    /// </summary>
    public interface IGraphQLModel
    {
    }
}
