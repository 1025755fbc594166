/*
 * Declares shared contracts: a release hook, a start/stop lifecycle, response callbacks with a
 * success flag, a non-generic item enumeration pair, and a named-pipe server that adds async
 * sending and message and connection events to that lifecycle.
 */
using System;
using System.Threading.Tasks;
using SyvaDex;
using NamedPipeServer = SyvaDex.NamedPipeServer;

internal interface IReleasable
{
    void Release();
}

public interface IStartStoppable
{
    void Start();
    void Stop();
}

public delegate void ChartDataResponseHandler(NorenListResponseMsg<ChartDataItem> response, bool succeeded);

public delegate void ResponseHandler(NorenResponseMsg response, bool succeeded);

/// <summary>
/// Follows the IEnumerator shape with object items, so callers must cast Current themselves.
/// </summary>
internal interface IItemEnumerator
{
    bool MoveNext();
    object Current { get; }
    void Reset();
}

internal interface IItemEnumerable
{
    IItemEnumerator GetEnumerator();
}

public interface INamedPipeServer : IStartStoppable
{
    Task<NamedPipeServer.TaskResult> SendMessageAsync(string message);

    string PipeName { get; }

    event EventHandler<NamedPipeServer.MessageReceivedEventArgs> MessageReceived;

    event EventHandler<NamedPipeServer.ClientConnectedEventArgs> ClientConnected;

    event EventHandler<NamedPipeServer.ClientDisconnectedEventArgs> ClientDisconnected;
}
