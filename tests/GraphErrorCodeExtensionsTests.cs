using SolmeNex.GraphQL.ClientInterface;
using Xunit;

public class GraphErrorCodeExtensionsTests
{
    [Fact]
    public void DefinedCodeMapsToItselfAndAnyOtherToUnknown()
    {
        var defined = (int)GraphErrorCode.UNKNOWN;
        Assert.True(GraphErrorCodeExtensions.IsGraphQLErrorCode(defined));
        Assert.Equal(GraphErrorCode.UNKNOWN, GraphErrorCodeExtensions.GetGraphQLErrorCode(defined));
        Assert.False(GraphErrorCodeExtensions.IsGraphQLErrorCode(404));
        Assert.Equal(GraphErrorCode.UNKNOWN, GraphErrorCodeExtensions.GetGraphQLErrorCode(404));
    }
}
