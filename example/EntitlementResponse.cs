using SolmeNex.GraphQL.ClientInterface;

/// <summary>
/// The data of an EntitlementQuery.
/// </summary>
public class EntitlementResponse : IGraphQLModel
{
    public Entitlement Entitlement { get; set; }
}
