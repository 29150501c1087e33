/// <summary>
/// Built by Query's view-model overload, which passes the parsed response to this constructor.
/// </summary>
public class OwnedView
{
    public readonly bool Owned;

    public OwnedView(EntitlementResponse response)
    {
        Owned = response.Entitlement.Owned;
    }
}
