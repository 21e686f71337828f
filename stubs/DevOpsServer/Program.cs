// Stand-in for the work-tracking server: `dotnet run --project stubs/DevOpsServer --urls http://127.0.0.1:5080`.
DevOpsServer.DevOpsServerHost.Build(args).Run();
