/*
 * Event argument types for a named-pipe server. Two of them carry a client id for connect and
 * disconnect events, and the third carries a received message string. The client id is accessed
 * through GetClientId and SetClientId methods rather than a property, and it stays null when the
 * parameterless constructor is used.
 */
using System;
using System.Collections.Concurrent;
using System.IO.Pipes;

namespace SyvaDex.NamedPipeServer;
public sealed class ClientConnectedEventArgs : EventArgs
{
    private string clientId;

    public ClientConnectedEventArgs()
    {
    }

    public ClientConnectedEventArgs(string clientId)
    {
        this.clientId = clientId;
    }

    public string GetClientId()
    {
        return clientId;
    }

    public void SetClientId(string value)
    {
        clientId = value;
    }
}

public sealed class ClientDisconnectedEventArgs : EventArgs
{
    private string clientId;

    public ClientDisconnectedEventArgs()
    {
    }

    public ClientDisconnectedEventArgs(string clientId)
    {
        this.clientId = clientId;
    }

    public string GetClientId()
    {
        return clientId;
    }

    public void SetClientId(string value)
    {
        clientId = value;
    }
}

public sealed class MessageReceivedEventArgs : EventArgs
{
    private string message;

    public string Message
    {
        get
        {
            return message;
        }
        set
        {
            message = value;
        }
    }
}
