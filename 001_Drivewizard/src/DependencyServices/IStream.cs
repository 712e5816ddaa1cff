/*
 * Declares connecting to an IP address asynchronously, Read and Write over a buffer slice given by
 * offset and length, each returning an int, and CloseSocket.
 */
using System.Threading.Tasks;

namespace DriveWizard.DependencyServices
{
    /// <summary>
    /// Wi-Fi(MEMOBUS/TCP)通信(プラットフォーム実装)
    /// </summary>
    public interface IStream
    {
        Task<bool> CreateNetworkServiceConnect(string ipAddress);
        int Read(byte[] buffer, int offset, int len);
        int Write(byte[] buffer, int offset, int len);
        void CloseSocket();
    }
}
