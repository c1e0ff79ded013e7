// A stand-in for SQL Server, for this project's tests and examples: no SQL Server can be had here.
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SmartCodeGen.Stubs.SqlServer
{
    /// <summary>
    /// Listens on 127.0.0.1 and serves each client connection on a thread of its own.
    /// </summary>
    public class TdsServer
    {
        #region Members
        private SqlEngine engine;
        private TcpListener listener;
        private int port;
        #endregion

        #region Properties
        /// <summary>The port listened on; the one given, or the one chosen for port 0.</summary>
        public int Port { get { return port; } }
        #endregion

        public TdsServer(SqlEngine engine, int port)
        {
            this.engine = engine;
            this.port = port;
        }

        public void Start()
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Thread thread = new Thread(Accept);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            listener.Stop();
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    TdsConnection connection = new TdsConnection(client, engine);
                    Thread thread = new Thread(connection.Run);
                    thread.IsBackground = true;
                    thread.Start();
                }
            }
            catch (SocketException)
            {
                // Stop closes the listener.
            }
        }
    }
}
