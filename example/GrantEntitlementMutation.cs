/*
 * Grants the entitlement with the given id and asks for its id and owned fields back.
 */
using System.Collections.Generic;
using SolmeNex.GraphQL.ClientInterface;

public class GrantEntitlementMutation : Request, IMutationRequest
{
    public GrantEntitlementMutation(string id)
        : base("mutation($id: ID!) { grantEntitlement(id: $id) { id owned } }", new Dictionary<string, object> { ["id"] = id })
    {
    }
}
