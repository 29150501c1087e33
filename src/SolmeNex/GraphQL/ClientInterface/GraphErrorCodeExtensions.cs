/*
 * Maps raw integer codes onto the GraphErrorCode enum, checking each code against the enum's
 * defined values first.
 */
using System;

namespace SolmeNex.GraphQL.ClientInterface
{
    public static class GraphErrorCodeExtensions
    {
        public static bool IsGraphQLErrorCode(int code)
        {
            return Enum.IsDefined(typeof(GraphErrorCode), code);
        }

        public static GraphErrorCode GetGraphQLErrorCode(int code)
        {
            if (Enum.IsDefined(typeof(GraphErrorCode), code))
            {
                return (GraphErrorCode)code;
            }

            // Any code the enum does not define falls back to UNKNOWN rather than an unchecked
            // cast.
            return GraphErrorCode.UNKNOWN;
        }
    }
}
