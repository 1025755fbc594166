/*
 * Defines a communication server contract: Start and Stop from the shared base, an asynchronous
 * send returning a TaskResult, a server id, and events for received messages and client connects
 * and disconnects.
 */
using System;
using System.Collections.Concurrent;
using System.IO.Pipes;
using System.Security.Principal;
using System.Threading.Tasks;

namespace SyvaDex.NamedPipeServer
{
    //Interface to represent server
    public interface ICommunicationServer : ICommunication
    {
        Task<TaskResult> SendMessageServer(string message);
        string ServerId { get;  }

        event EventHandler<MessageReceivedEventArgs> MessageReceivedEvent;
        event EventHandler<ClientConnectedEventArgs> ClientConnectedEvent;
        event EventHandler<ClientDisconnectedEventArgs> ClientDisconnectedEvent;
    }

    //Interface to repressnt both client and server
    public interface ICommunication
    {
        void Start();
        void Stop();
    }
}
