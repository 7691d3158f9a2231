/*
 * Carries the Connection link over one TCP socket to a fixed endpoint. OpenLink connects within
 * SendTimeout and keeps the client and its stream. Read and Write pass straight to that stream,
 * and CloseLink closes the client.
 */
using System.Net;
using System.Net.Sockets;

namespace Talrenix.Communications
{
    /// <summary>
    /// A device reached over TCP (Ethernet or a relay server).
    /// </summary>
    public class TcpConnection : Connection
    {
        private readonly IPEndPoint _endPoint;
        private TcpClient _client;
        private NetworkStream _stream;

        public TcpConnection(IPAddress address, int port)
        {
            _endPoint = new IPEndPoint(address, port);
        }

        protected override void OpenLink()
        {
            var client = new TcpClient(_endPoint.AddressFamily);
            try
            {
                // Task.Wait takes milliseconds; if the connect has not finished by then, a
                // timed-out SocketException is raised as if the socket had failed.
                if (!client.ConnectAsync(_endPoint.Address, _endPoint.Port).Wait(SendTimeout))
                {
                    throw new SocketException((int)SocketError.TimedOut);
                }
                // Nagle buffering is turned off so short writes go out at once.
                client.NoDelay = true;
                _stream = client.GetStream();
                _stream.WriteTimeout = SendTimeout;
                // Stored only after every step has succeeded, so a failed open leaves _client
                // unset; the catch closes the half-made client before rethrowing.
                _client = client;
            }
            catch
            {
                client.Close();
                throw;
            }
        }

        protected override int Read(byte[] buffer)
        {
            return _stream.Read(buffer, 0, buffer.Length);
        }

        protected override void Write(byte[] data)
        {
            _stream.Write(data, 0, data.Length);
        }

        protected override void CloseLink()
        {
            if (_client != null)
            {
                _client.Close();
            }
        }

        public override string ToString()
        {
            return _endPoint.ToString();
        }
    }
}
