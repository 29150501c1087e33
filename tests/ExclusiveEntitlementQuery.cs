/// <summary>
/// The same query, carrying the attribute that makes Send fail it at once while the application is
/// suspended.
/// </summary>
[ExclusiveFetchRequest]
public class ExclusiveEntitlementQuery : EntitlementQuery
{
    public ExclusiveEntitlementQuery(string id) : base(id)
    {
    }
}
