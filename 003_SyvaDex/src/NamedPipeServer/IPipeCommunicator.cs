using System;
using System.Threading.Tasks;

namespace SyvaDex.NamedPipeServer
{
    /// <summary>
    /// One end of the named pipe to the Excel link: it is started and stopped, reports clients
    /// connecting and disconnecting and the messages they send, and writes text or bytes to them.
    /// </summary>
    public interface IPipeCommunicator
    {
        event EventHandler<ClientConnectedEventArgs> ClientConnected;

        event EventHandler<ClientDisconnectedEventArgs> ClientDisconnected;

        event EventHandler<MessageReceivedEventArgs> MessageReceived;

        string GetID();

        void Start();

        void Stop();

        Task<TaskResult> WriteAsync(string message);

        Task<TaskResult> WriteAsync(byte[] data);
    }
}
