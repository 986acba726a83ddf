// Stand-in for the company's REST server: `dotnet run -- --urls http://127.0.0.1:PORT`.
Ralviren.StubServer.Server.Create(args).Run();
