// Stand-in for the catalog back end that CatalogClient talks to: GraphQL over HTTP POST on
// HttpListener, executed by the GraphQL package, with entitlements kept in memory only.
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Threading.Tasks;
using GraphQL;
using GraphQL.NewtonsoftJson;
using GraphQL.Resolvers;
using GraphQL.Transport;
using GraphQL.Types;

public class CatalogServer : IDisposable
{
    private const string Sdl = @"
        type Entitlement { id: ID! owned: Boolean! }
        type Query { entitlement(id: ID!): Entitlement }
        type Mutation { grantEntitlement(id: ID!): Entitlement }";

    private readonly HttpListener _listener = new HttpListener();
    private readonly GraphQLSerializer _serializer = new GraphQLSerializer();
    private readonly ConcurrentDictionary<string, bool> _owned = new ConcurrentDictionary<string, bool>();
    private readonly ISchema _schema;

    public CatalogServer(string prefix)
    {
        _schema = Schema.For(Sdl, builder =>
        {
            builder.Types.For("Query").FieldFor("entitlement").Resolver =
                new FuncFieldResolver<object>(context => Entitlement(context.GetArgument<string>("id")));
            builder.Types.For("Mutation").FieldFor("grantEntitlement").Resolver =
                new FuncFieldResolver<object>(context =>
                {
                    var id = context.GetArgument<string>("id");
                    _owned[id] = true;
                    return Entitlement(id);
                });
        });
        _listener.Prefixes.Add(prefix);
        _listener.Start();
        _ = Serve();
    }

    private object Entitlement(string id)
    {
        return new { id, owned = _owned.ContainsKey(id) };
    }

    private async Task Serve()
    {
        while (_listener.IsListening)
        {
            _ = Answer(await _listener.GetContextAsync());
        }
    }

    private async Task Answer(HttpListenerContext context)
    {
        var request = await _serializer.ReadAsync<GraphQLRequest>(context.Request.InputStream);
        var result = await new DocumentExecuter().ExecuteAsync(options =>
        {
            options.Schema = _schema;
            options.Query = request.Query;
            options.Variables = request.Variables;
        });
        await _serializer.WriteAsync(context.Response.OutputStream, result);
        context.Response.Close();
    }

    public void Dispose()
    {
        _listener.Close();
    }
}
