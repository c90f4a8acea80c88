/*
 * Connects a TCP client to one endpoint, resolved once when the object is built (loopback port
 * 6606 by default), and relays a session's received text and outgoing bytes. StartClient closes
 * any earlier session, begins an asynchronous connect and pumps Windows messages until
 * OnClientConnect sets ConnectionWait, so the call blocks while the UI keeps running. On success
 * the callback wraps the socket in a TcpSreamSession, subscribes ReceiveEventHappened and starts
 * reading, and session events are re-raised as OnReceivedEvent. Every send overload first checks
 * IsClientConnectedLocal and drops any failure.
 */
using System;
using System.Text;
using System.Net.Sockets;
using System.Net;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace Com.Beltetro.RD.TotalInput
{
    public class SocketClientPDA
    {
        Socket ClientSocket;
        #region Delegate for received event
        public delegate void ServerSReceivedEvent(object sender, ReceivedEventArgs e);
        #endregion
        #region Event for received
        public event ServerSReceivedEvent OnReceivedEvent; //event for received
        #endregion
        #region Receive Event Happened
        public void ReceiveEventHappened(object sender, ReceivedEventArgs e)
        {
            try
            {
                // Copies the event type and text into new arguments with this client as sender;
                // with no subscriber the call throws and is caught, so the event is dropped.
                OnReceivedEvent(this, new ReceivedEventArgs(e.EventTp, e.StringReceived));
            }
            catch
            {
            }
        }
        #endregion
        #region Constructor
        public SocketClientPDA()
            : this(6606)
        {
            // do nothing
        }
        public SocketClientPDA(int port)
            : this("127.0.0.1", port)
        {
            // do nothing
        }
        IPEndPoint EndPointInfo = null;
        TcpSreamSession ClientTSS = null;
        bool IsClientConnectedLocal = false;
        private bool ConnectionWait = false;
        public SocketClientPDA(string HostName, int port)
        {
            try
            {
                // Uses the first resolved address; if resolution fails, EndPointInfo stays null,
                // BeginConnect later throws inside ClientConnecting, and StartClient returns at
                // once with IsClientConnected false.
                EndPointInfo = new IPEndPoint(Dns.Resolve(HostName).AddressList[0], port);
            }
            catch
            {
                // do nothing
            }
        }
        #endregion
        #region Check Client Connected or Not
        /// <summary>
        /// For Checking the Client Connected or Not
        /// </summary>
        public bool IsClientConnected
        {
            get
            {
                return IsClientConnectedLocal;
            }
        }
        #endregion
        #region Start Client
        /// <summary>
        /// Start Client
        /// </summary>
        public void StartClient()
        {
            // Start Client
            ClientConnecting();
        }
        /// <summary>
        /// Client Connecting to Server
        /// </summary>
        private void ClientConnecting()
        {
            try
            {
                // A second StartClient call closes the previous session, then resets the flag so it
                // waits for its own connect result rather than the previous one.
                StopClient();
                ConnectionWait = false;
                ClientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                ClientSocket.BeginConnect(EndPointInfo, new AsyncCallback(OnClientConnect),
                    ClientSocket);
                // The loop ends only when OnClientConnect sets ConnectionWait, which it does on
                // success, on a failed connect and when EndConnect throws, so each completed
                // connect attempt releases it.
                while (ConnectionWait == false)
                {
                    Application.DoEvents();
                }
            }
            catch
            {
                // do nothing
            }
        }
        /// <summary>
        /// OnClient Connection
        /// </summary>
        private void OnClientConnect(IAsyncResult ar)
        {
            try
            {
                Socket s = (Socket)ar.AsyncState;
                //end the connection
                s.EndConnect(ar);
                if (s.Connected)
                {
                    IsClientConnectedLocal = true;
                    // The session is built and reading starts before ConnectionWait is set, so
                    // when StartClient returns, ClientTSS is ready for SendMessage.
                    ClientTSS = new TcpSreamSession(s);
                    ClientTSS.OnStreamSReceivedEvent += new TcpSreamSession.StreamSReceivedEvent(ReceiveEventHappened);
                    ClientTSS.Start(); // Start listen
                    ConnectionWait = true;
                }
                else
                {
                    IsClientConnectedLocal = false;
                    ConnectionWait = true;
                }
            }
            catch
            {
                // EndConnect throws when the connection is refused; the flag is still set so the
                // waiting loop ends.
                IsClientConnectedLocal = false;
                ConnectionWait = true;
                ((Socket)ar.AsyncState).Close();
            }
        }
        #endregion
        #region Stop Client
        /// <summary>
        /// Stop Client
        /// </summary>
        public void StopClient()
        {
            try
            {
                // With no session yet, Stop is called on null, the exception is caught, and the
                // remaining lines are skipped.
                ClientTSS.Stop();
                ClientTSS = null;
                IsClientConnectedLocal = false;
            }
            catch
            {
                // do nothing
            }
        }
        #endregion
        #region Send Message
        /// <summary>
        /// For Send Message to TcpSreamSession
        /// </summary>
        public void SendMessage(TcpSreamSession Session, string MessageText)
        {
            try
            {
                // Gated on this client's own connection flag even though the bytes go to the
                // Session argument rather than ClientTSS.
                if (IsClientConnectedLocal)
                {
                    // The string is encoded as UTF-8 and sent without a length prefix or
                    // terminator, so the receiver must find message boundaries itself.
                    SendMessage(Session, Encoding.UTF8.GetBytes(MessageText.ToCharArray()));
                }
            }
            catch
            {
                // do nothing
            }
        }
        /// <summary>
        /// For Send Message to TcpSreamSessio with Byte Array 
        /// </summary>
        public void SendMessage(TcpSreamSession Session, Byte[] MessageText)
        {
            try
            {
                if (IsClientConnectedLocal)
                {
                    Session.SendMessage(MessageText);
                }
            }
            catch
            {
                // do nothing
            }
        }
        /// <summary>
        /// For Send Message to Server
        /// </summary>
        public void SendMessage(string MessageText)
        {
            try
            {
                if (IsClientConnectedLocal)
                {
                    SendMessage(Encoding.UTF8.GetBytes(MessageText.ToCharArray()));
                }
            }
            catch
            {
                // do nothing
            }
        }
        /// <summary>
        /// For Send byte Array to Server
        /// </summary>
        public void SendMessage(Byte[] MessageText)
        {
            try
            {
                if (IsClientConnectedLocal)
                {
                    // TcpSreamSession.SendMessage writes the whole array with Socket.Send and
                    // ignores its own failures, so a broken connection is not reported here.
                    ClientTSS.SendMessage(MessageText);
                }
            }
            catch
            {
                // do nothing
            }
        }
        #endregion
    }
}
