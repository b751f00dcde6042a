/*
 * Client for the "remotefile" resource that reads, checks, deletes and uploads files by path on
 * the remote side. Each GetAsync call passes an action name followed by the path as a bare value
 * with no key name. The existence checks and deletion return the server's reply as a string.
 */
using JALBEREX.Common;
using System;
using System.Threading.Tasks;

namespace JALBEREX.Api.Client.Proxy
{
    public class RemoteFileProxy : ClientBase, IRemoteFileService
    {
        public RemoteFileProxy()
            : base(ClientConfig.BASEURL + "remotefile")
        {

        }

        public async Task<byte[]> GetFile(string sourcePath)
        {
            return await GetAsync<byte[]>("GetFile", sourcePath);
        }

        public async Task<string> FileExists(string filepath)
        {
            return await GetAsync<string>("FileExists", filepath);
        }

        public async Task<string> FolderExists(string path)
        {
            return await GetAsync<string>("FolderExists", path);
        }

        /// <summary>
        /// Deletion goes through GetAsync, like the read-only calls.
        /// </summary>
        public async Task<string> DeleteFile(string FilePath)
        {
            return await GetAsync<string>("DeleteFile", FilePath);
        }

        /// <summary>
        /// Sends the bytes and target path through PostFileAsync and discards the string reply.
        /// </summary>
        public async Task UploadFile(byte[] Imagem, string FiletPath)
        {
            await PostFileAsync<string>(Imagem, FiletPath, "UploadFile");
        }
    }
}
