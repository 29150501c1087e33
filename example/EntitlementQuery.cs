/*
 * Asks the server for one entitlement by id and gets back its id and owned fields.
 */
using System.Collections.Generic;
using SolmeNex.GraphQL.ClientInterface;

public class EntitlementQuery : Request, IQueryRequest
{
    public EntitlementQuery(string id)
        : base("query($id: ID!) { entitlement(id: $id) { id owned } }", new Dictionary<string, object> { ["id"] = id })
    {
    }
}
