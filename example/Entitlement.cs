/// <summary>
/// Holds one entitlement from a response; Owned takes its owned field.
/// </summary>
public class Entitlement
{
    public bool Owned { get; set; }
}
