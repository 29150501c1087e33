/*
 * Holds one code, UNKNOWN, which takes the enum's default value zero.
 */
namespace SolmeNex.GraphQL.ClientInterface
{
    public enum GraphErrorCode
    {
        UNKNOWN
    }
}
