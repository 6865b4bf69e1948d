/*
 * Bundles a socket and a caller-given client number with a 1024-byte buffer that each instance
 * allocates for itself.
 */
namespace KingDee.K3Common
{
    public class SocketPacket
    {
        public System.Net.Sockets.Socket m_currentSocket;
        public byte[] dataBuffer = new byte[1024];
        public int m_clientNumber;  

        public SocketPacket(System.Net.Sockets.Socket socket, int clientNumber)
        {
            m_currentSocket = socket;
            m_clientNumber = clientNumber;
        }
    }
}
