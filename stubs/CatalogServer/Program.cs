// Starts the catalog stand-in on the prefix given, http://127.0.0.1:5080/ by default.
using System;
using System.Threading;

var prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
using var server = new CatalogServer(prefix);
Console.WriteLine($"Catalog stand-in listening on {prefix}");
Thread.Sleep(Timeout.Infinite);
