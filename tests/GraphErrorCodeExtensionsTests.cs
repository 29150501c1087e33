/*
 * Checks that the value of UNKNOWN is accepted and maps to itself, while 404, which no member
 * takes, is rejected and maps to UNKNOWN.
 */
using SolmeNex.GraphQL.ClientInterface;
using Xunit;

public class GraphErrorCodeExtensionsTests
{
    [Fact]
    public void DefinedCodeMapsToItselfAndAnyOtherToUnknown()
    {
        Assert.True(GraphErrorCodeExtensions.IsGraphQLErrorCode((int)GraphErrorCode.UNKNOWN));
        Assert.Equal(GraphErrorCode.UNKNOWN, GraphErrorCodeExtensions.GetGraphQLErrorCode((int)GraphErrorCode.UNKNOWN));
        Assert.False(GraphErrorCodeExtensions.IsGraphQLErrorCode(404));
        Assert.Equal(GraphErrorCode.UNKNOWN, GraphErrorCodeExtensions.GetGraphQLErrorCode(404));
    }
}
