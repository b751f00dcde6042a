/*
 * Asynchronous remote-file contract: both existence checks report strings, GetFile returns bytes,
 * UploadFile writes bytes to a path, and DeleteFile returns a string.
 */
using System.Threading.Tasks;

namespace JALBEREX.Common
{
    public interface IRemoteFileService
    {
        Task<string> FolderExists(string path);
        Task<string> FileExists(string filepath);
        Task<byte[]> GetFile(string sourcePath);
        Task UploadFile(byte[] Imagem, string FilePath);
        Task<string> DeleteFile(string FilePath);
    }
}
