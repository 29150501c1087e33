namespace SolmeNex.GraphQL.ClientInterface
{
    /// <summary>
    /// All mutations return a "node" object, with some of the fields
    /// being a tagged union whose type is based on the mutation's success
    /// or not. For refresh attributes, we only ever care about the case
    /// when the mutation succeeded; therefor, returning an EmptyResponseObject
    /// will be correct if we do not care about the return data on successful
    /// mutation and only want to know that the mutation was successful.
    ///
    /// For advanced usage, one can deserialize a mutation response into their own
    /// custom type and do their own error handling.
    /// </summary>
    public class EmptyResponseObject : IGraphQLModel //for externally created mutations, which we don't control the response schema of
    {
    }
}
