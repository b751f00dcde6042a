using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Common
{
    /// <summary>
    /// Remote-file contract mixing synchronous calls (List, GetStreamReader, Copy) with
    /// asynchronous ones (existence check, Download, Upload, Delete, SaveFile). List's filter is
    /// optional and defaults to null.
    /// </summary>
    public interface IRemoteTextFileService
    {
        List<string> List(string path, string filter = null);
        System.IO.StreamReader GetStreamReader(string path);
        Task<bool> HasFileAsync(string path);
        void Copy(string sourcePath, string localPath);
        Task Download(string sourcePath, string localPath);
        Task Upload(string localPath, string targetPath);
        Task<bool> Delete(string targetPath);
        Task SaveFile(byte[] file, string TargePath);        
    }
}
