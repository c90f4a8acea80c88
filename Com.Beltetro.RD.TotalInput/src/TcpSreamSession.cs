using System;
using System.Text;
using System.Net.Sockets;
using System.Runtime.CompilerServices;

namespace Com.Beltetro.RD.TotalInput
{
    #region EventArgs
    /// <summary>
    /// Kind of a session event
    /// </summary>
    public enum EventType
    {
        Received,
        SessionShutDown
    }
    /// <summary>
    /// For Message Received
    /// </summary>
    public class ReceivedEventArgs : EventArgs
    {
        private EventType EventT;
        private String ReceivedString;
        public ReceivedEventArgs(EventType EventT, String ReceivedString)
        {
            this.EventT = EventT;
            this.ReceivedString = ReceivedString;
        }
        public EventType EventTp
        {
            get
            {
                return EventT;
            }
        }
        public String StringReceived
        {
            get
            {
                return ReceivedString;
            }
        }
    }
    #endregion
    /// <summary>
    /// handling  TCP text Message
    /// </summary>
    public class TcpSreamSession
    {
        #region Delegate for Received Event
        public delegate void StreamSReceivedEvent(object sender, ReceivedEventArgs e);
        #endregion
        #region Event for Received
        public event StreamSReceivedEvent OnStreamSReceivedEvent; // for received event
        #endregion
        /// <summary>
        /// variable for Socket
        /// </summary>
        // A socket to communiate with client
        private Socket socket = null;
        /// <summary>
        /// Property for Session Socket
        /// </summary>
        public Socket SessionSocket
        {
            get
            {
                return socket;
            }
            set
            {
                socket = value;
            }
        }
        /// <summary>
        /// Variable for byte receiver
        /// </summary>
        private Byte[] ReceiveBuffer = new Byte[8196];
        /// <summary>
        /// Constructor
        /// </summary>
        public TcpSreamSession(Socket socket)
        {
            try
            {
                this.socket = socket;
            }
            catch
            {
                // do nothing
            }
        }
        /// <summary>
        /// Function for starting Stream Session
        /// </summary>
        public void Start()
        {
            try
            {
                socket.BeginReceive(ReceiveBuffer, 0,
                    ReceiveBuffer.Length, SocketFlags.None, new AsyncCallback(OnMessageIn), socket);
            }
            catch
            {
                // do nothing
            }
        }
        /// <summary>
        /// Function for receieve Event
        /// </summary>
        void OnMessageIn(IAsyncResult ar)
        {
            try
            {
                Socket s = (Socket)ar.AsyncState;
                // If the socket is no longer connected, EndReceive is never called and no event
                // fires, so the session ends quietly.
                if (s.Connected)
                {
                    int bytesRead = s.EndReceive(ar);
                    if (bytesRead > 0)
                    {
                        //Send Event          
                        OnStreamSReceivedEvent(this, new ReceivedEventArgs(EventType.Received, Encoding.UTF8.GetString(ReceiveBuffer, 0, bytesRead)));
                        //call read again
                        Start();
                    }
                    else
                    {
                        // A zero-byte read means the peer closed; the event carries an empty
                        // string and no further receive is posted.
                        OnStreamSReceivedEvent(this, new ReceivedEventArgs(EventType.SessionShutDown, Encoding.UTF8.GetString(ReceiveBuffer, 0, 0)));
                    }
                }
            }
            catch
            {
                // A failed receive ends the session as a close by the peer does.
                if (OnStreamSReceivedEvent != null) OnStreamSReceivedEvent(this, new ReceivedEventArgs(EventType.SessionShutDown, String.Empty));
            }
        }
        /// <summary>
        /// stop session
        /// </summary>
        public void Stop()
        {
            try
            {
                // Shutdown before Close lets pending data flush. A second Stop hits the null
                // socket and is swallowed.
                socket.Shutdown(SocketShutdown.Both);
                socket.Close();
                socket = null;
            }
            catch
            {
                // Shutdown throws once the peer has reset the connection; the socket is closed all the same.
                if (socket != null) socket.Close();
                socket = null;
            }
        }
        /// <summary>
        /// function for sending text
        /// </summary>
        public void SendMessage(Byte[] MessageText)
        {
            try
            {
                // Blocking send on the caller's thread, in one call; a null socket after Stop
                // throws and is swallowed.
                socket.Send(MessageText);
            }
            catch
            {
                // do nothing
            }
        }
    }
}
