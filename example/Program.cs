// For each id after the endpoint: asks whether it is owned, grants it, and asks again.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SolmeNex.GraphQL;
using SolmeNex.GraphQL.ClientInterface;

IGraphQLClient client = new CatalogClient();
client.Initialize(args[0], "example-token", new Dictionary<string, string> { ["X-App-Name"] = "catalog-example" }, new ConsoleEvents());

foreach (var id in args[1..])
{
    try
    {
        Console.WriteLine($"{id}: {await Owned(id)}");
        await Wait(client.Mutate(new GrantEntitlementMutation(id)));
        Console.WriteLine($"{id}: granted");
        Console.WriteLine($"{id}: {await Owned(id)}");
    }
    catch (Exception e)
    {
        Console.WriteLine($"{id}: failed: {e.Message}");
    }
}

async Task<string> Owned(string id)
{
    var response = await Wait(client.Query<EntitlementResponse>(new EntitlementQuery(id)));
    return response.Entitlement.Owned ? "owned" : "not owned";
}

// Calls Update as a frame loop would, until the task has ended.
async Task<T> Wait<T>(Task<T> task)
{
    while (!task.IsCompleted)
    {
        client.Update(0.016f);
        await Task.Delay(16);
    }
    return await task;
}
