/*
 * Serves one client over a message-mode named pipe. It raises events when the client connects,
 * sends a message or disconnects, and it writes strings or bytes back. Start posts an asynchronous
 * wait for a connection, and the wait's callback raises ClientConnected and starts a chain of
 * reads. Each completed read either continues the same message or raises MessageReceived and
 * begins reading the next one. A zero-byte read raises ClientDisconnected and calls Stop, which
 * disposes the stream, so an instance handles a single connection. The callbacks share _IsDisposed
 * and _LockObj so that they do no work once Stop has run.
 */
using System.IO;
using System.IO.Pipes;
using System.Text;

namespace SyvaDex.NamedPipeServer
{
    /// <summary>
    /// Outcome of a write; WriteCallback produces one with IsSuccess set to true, and failures
    /// surface as a faulted task instead.
    /// </summary>
    public class TaskResult
    {
        public bool IsSuccess { get; set; }
        public string ErrorMessage { get; set; }
    }

    public sealed class PipeServer : IPipeCommunicator
    {
        /// <summary>
        /// The single server stream for this instance; Stop disposes it and nothing here recreates
        /// it.
        /// </summary>
        readonly NamedPipeServerStream _Pipe;
        /// <summary>
        /// Serialises the connection callback with the disconnect handling in ReadCompleted.
        /// </summary>
        readonly object _LockObj = new();
        /// <summary>
        /// Set at the start of Stop; the callbacks check it to skip work and to swallow EndRead
        /// errors caused by closing the stream.
        /// </summary>
        bool _IsDisposed;
        /// <summary>
        /// A fresh GUID per instance, carried in the connected and disconnected event arguments so
        /// handlers can tell servers apart.
        /// </summary>
        public readonly string SessionID;

        public PipeServer(string _Name /*Name of the pipe*/, int MaxBufferSize)
        {
            // In this overload the third argument is the maximum number of server instances
            // allowed for the pipe name. Message mode keeps each client write as a separate
            // message, which ReadCompleted relies on through IsMessageComplete. The Asynchronous
            // option lets the Begin calls complete through callbacks.
            _Pipe = new NamedPipeServerStream(_Name, PipeDirection.InOut, MaxBufferSize, PipeTransmissionMode.Message, PipeOptions.Asynchronous);
            SessionID = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Fires when a client has connected to pipe.
        /// </summary>
        public event EventHandler<ClientConnectedEventArgs> ClientConnected;

        /// <summary>
        /// Fires when a client has disconnected from pipe.
        /// </summary>
        public event EventHandler<ClientDisconnectedEventArgs> ClientDisconnected;

        /// <summary>
        /// Fires when a message is received from a pipe client.
        /// </summary>
        public event EventHandler<MessageReceivedEventArgs> MessageReceived;

        /// <summary>
        /// Gets this pipe's unique ID. This ID should not be editable.
        /// </summary>
        /// <returns>The pipe's unique ID.</returns>
        public string GetID()
        {
            return SessionID;
        }

        /// <summary>
        /// Starts the pipe server.
        /// </summary>
        public void Start()
        {
            try
            {
                // Returns at once; WaitForConnectionCallBack runs when a client connects, and
                // errors are logged and rethrown to the caller.
                _Pipe.BeginWaitForConnection(WaitForConnectionCallBack, null);
            }
            catch (Exception e)
            {
                UFT_Helper.LogException(e);
                throw;
            }
        }

        /// <summary>
        /// Stops and closes the pipe server.
        /// </summary>
        public void Stop()
        {
            // The flag is raised before the stream closes, so a pending read or connection
            // callback that completes because of the close sees it and exits quietly.
            _IsDisposed = true;
            try
            {
                if(_Pipe.IsConnected)
                {
                    _Pipe.Disconnect();
                }
            }
            catch (Exception e)
            {
                UFT_Helper.LogException(e);
                throw;
            }
            finally
            {
                // Runs even when Disconnect throws, so the stream is closed and disposed in every
                // case.
                _Pipe.Close();
                _Pipe.Dispose();
            }
        }

        private void ReadAsync(Info info)
        {
            try
            {
                // Reads at most one buffer; a longer message makes ReadCompleted call back here
                // with the same Info to fetch the rest.
                _Pipe.BeginRead(info.Data, 0, Info.BUFFER_SIZE, ReadCompleted, info);
            }
            catch (Exception e)
            {
                UFT_Helper.LogException(e);
                throw;
            }
        }

        private void WaitForConnectionCallBack(IAsyncResult result)
        {
            // The outer check skips the lock when the server is already stopped; the inner one
            // catches a flag that was set while this thread waited for the lock.
            if (!_IsDisposed)
            {
                lock (_LockObj)
                {
                    if (!_IsDisposed)
                    {
                        // ClientConnected fires before the first read is posted, so a connected
                        // event always comes before any message event.
                        _Pipe.EndWaitForConnection(result);
                        OnClientConnected();
                        ReadAsync(new Info());
                    }
                }
            }
        }

        private void ReadCompleted(IAsyncResult result)
        {
            int readCount;
            try
            {
                // EndRead on a stream closed by Stop throws; the filter swallows that only while
                // _IsDisposed is set, and any other failure propagates from the callback.
                readCount = _Pipe.EndRead(result);
            }
            catch (Exception) when (_IsDisposed)
            {
                return;
            }

            // A read of zero bytes means the client closed its end of the pipe.
            if (readCount > 0)
            {
                Info info = (Info)result.AsyncState;
                // The message's decoder keeps the bytes of a multi-byte UTF-8 character split
                // across two reads until the rest arrives.
                bool flush = _Pipe.IsMessageComplete;
                char[] chars = new char[info.Decoder.GetCharCount(info.Data, 0, readCount, flush)];
                int charCount = info.Decoder.GetChars(info.Data, 0, readCount, chars, 0, flush);
                info.MessageBuilder.Append(chars, 0, charCount);

                // Worked example: a 5000-byte message arrives as reads of 2048, 2048 and 904
                // bytes. The first two report the message incomplete and loop back with the same
                // Info, and the text is raised only after the third.
                if (!_Pipe.IsMessageComplete)
                {
                    ReadAsync(info);
                    return;
                }
                // Trailing NUL characters are stripped before the message is raised. A new Info
                // gives the next message an empty builder and a fresh decoder.
                string message = info.MessageBuilder.ToString().TrimEnd('\0');
                OnMessageReceived(message);
                ReadAsync(new Info());
            }
            else
            {
                // Uses the same double check as the connection callback; the disconnected event
                // fires before Stop disposes the stream.
                if (!_IsDisposed)
                {
                    lock (_LockObj)
                    {
                        if (!_IsDisposed)
                        {
                            OnClientDisconnected();
                            Stop();
                        }
                    }
                }
            }
        }

        private void OnMessageReceived(string message)
        {
            // Copying the delegate to a local keeps a handler removed on another thread from
            // causing a null call between the check and the invoke. Handlers run on the thread
            // that completed the read.
            EventHandler<MessageReceivedEventArgs> handler = MessageReceived;
            handler?.Invoke(this, new MessageReceivedEventArgs()
            {
                Message = message
            });
        }

        private void OnClientConnected()
        {
            if (ClientConnected != null)
            {
                ClientConnected(this, new ClientConnectedEventArgs(this.SessionID));
            }
        }

        private void OnClientDisconnected()
        {
            if (ClientDisconnected != null)
            {
                ClientDisconnected(this, new ClientDisconnectedEventArgs(this.SessionID));
            }
        }

        /// <summary>
        /// Sends a message to the plugin asynchronously.
        /// </summary>
        /// <param name="message">The message to be sent.</param>
        /// <returns>An asynchronous void task.</returns>
        public Task<TaskResult> WriteAsync(string message)
        {
            // The task completes in the write callback, either with a successful TaskResult or
            // faulted if EndWrite or Flush throws. With no client connected, the method logs and
            // throws IOException synchronously, and no task is returned.
            var message_result = new TaskCompletionSource<TaskResult>();
            if (_Pipe.IsConnected)
            {
                // UTF-8 here matches the decoder that the read side uses.
                byte[] buffer = Encoding.UTF8.GetBytes(message);
                _Pipe.BeginWrite(buffer, 0, buffer.Length, ar =>
                {
                    try
                    {
                        message_result.SetResult(WriteCallback(ar));
                    }
                    catch(Exception ex)
                    {
                        message_result.SetException(ex);
                    }
                }, null);
            }
            else
            {
                UFT_Helper.ShowLogMessage(UFT_Helper.ERRORSTR_CLIENTNOTCONNECTED);
                throw new IOException(UFT_Helper.ERRORSTR_EXCEPTIONGETTINGCONNECTIONINFO);
            }
            return message_result.Task;
        }

        /// <summary>
        /// Sends a message to the plugin asynchronously.
        /// </summary>
        /// <param name="data">The message to be sent in bytea format.</param>
        /// <returns>An asynchronous void task.</returns>
        public Task<TaskResult> WriteAsync(byte[] data)
        {
            var task_result = new TaskCompletionSource<TaskResult>();
            if (_Pipe.IsConnected)
            {
                // The bytes are sent as given, with no encoding step; in message mode each call
                // forms one message.
                _Pipe.BeginWrite(data, 0, data.Length, ar =>
                {
                    try
                    {
                        task_result.SetResult(WriteCallback(ar));
                    }
                    catch(Exception ex)
                    {
                        task_result.SetException(ex);
                    }
                }, null);
            }
            else
            {
                UFT_Helper.ShowLogMessage(UFT_Helper.ERRORSTR_CLIENTNOTCONNECTED);                
                throw new IOException(UFT_Helper.ERRORSTR_EXCEPTIONGETTINGCONNECTIONINFO);
            }
            return task_result.Task;
        }

        /// <summary>
        /// Completes a write begun by either WriteAsync overload and flushes the stream; any
        /// exception thrown here becomes the task's fault.
        /// </summary>
        TaskResult WriteCallback(IAsyncResult result)
        {
            _Pipe.EndWrite(result);
            _Pipe.Flush();

            var task_result = new TaskResult();
            task_result.IsSuccess = true;
            return task_result;
        }

        /// <summary>
        /// Holds per-message read state: the buffer for one read, the text gathered so far, and the
        /// UTF-8 decoder that keeps partial characters between reads.
        /// </summary>
        private sealed class Info
        {
            public const int BUFFER_SIZE = 2048;

            public readonly byte[] Data;
            public readonly StringBuilder MessageBuilder;
            public readonly Decoder Decoder;

            public Info()
            {
                Data = new byte[BUFFER_SIZE];
                MessageBuilder = new StringBuilder();
                Decoder = Encoding.UTF8.GetDecoder();
            }
        }
    }
}
