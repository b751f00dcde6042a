/*
 * Reads, writes, lists and deletes files on an SMB share through EzSmb nodes. Relative paths are
 * joined to the configured PackagePath (ServerPath) and normalized by FormatPath before each
 * lookup, using the static credential fields. Synchronous members block on the .Result of async
 * EzSmb calls, while the async ones await them. ValidateNode turns a null node or node errors into
 * exceptions; Upload finds or creates the target folder, writes the file and reads it back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using EzSmb;
using JALBEREX.Common;

namespace JALBEREX.Mobile.Droid
{
    public class RemoteTextFileServiceCore : IRemoteTextFileService
    {
        /// <summary>
        /// Throws when PackagePath is null; HasFileAsync, Download, Delete and Upload all read it,
        /// while List, Copy and GetStreamReader use the path as given.
        /// </summary>
        public string ServerPath
        {
            get
            {
                if (JALBEREXContext.Configuration.FilialXML.PackagePath == null)
                {
                    throw new JALBEREXException("PackagePath não configurado no settings.");
                }
                return JALBEREXContext.Configuration.FilialXML.PackagePath;
            }
        }

        /// <summary>
        /// Lists every entry matched by "*" and returns full paths with backslashes turned into
        /// forward slashes; a null node list gives an empty list.
        /// </summary>
        public List<string> List(string path, string filter = null)
        {
            List<string> result = new List<string>();
            Node[] nodes = null;
            var file = GetFile(path);
            nodes = file.GetList("*", null).Result;
            if (nodes != null)
            {
                result.AddRange(nodes.Select(n => n.FullPath.Replace("\\", "/")));
            }
            return result;
        }

        /// <summary>
        /// Blocks the calling thread until the SMB lookup finishes.
        /// </summary>
        private static Node GetFile(string path)
        {
            path = FormatPath(path);
            var fileTask = Node.GetNode(path, _userColetor, _passwordColetor);
            var file = fileTask.Result;
            return file;
        }
        private async Task<Node> GetFileAsync(string path)
        {
            path = FormatPath(path);
            var file = await Node.GetNode(path, _userColetor, _passwordColetor);
            return file;
        }

        private static string _userColetor = "<SMB_USER>";
        private static string _passwordColetor = "<SMB_PASSWORD>";

        /// <summary>
        /// True when a node is found; a missing path yields null and so false.
        /// </summary>
        public async Task<bool> HasFileAsync(string path)
        {
            path = Path.Combine(ServerPath, path);
            var fileExists = await GetFileAsync(path);
            return fileExists != null;
        }

        /// <summary>
        /// The whole file is buffered in memory, then written to localPath, replacing any existing
        /// file.
        /// </summary>
        public void Copy(string sourcePath, string localPath)
        {
            var file = GetFile(sourcePath);

            ValidateNode(file);

            using (var stream = file.Read().Result)
            {
                File.WriteAllBytes(localPath, stream.ToArray());
            }
        }

        public async Task CopyAsync(string sourcePath, string localPath)
        {
            var file = await GetFileAsync(sourcePath);
            ValidateNode(file);
            using (var stream = await file.Read())
            {
                File.WriteAllBytes(localPath, stream.ToArray());
            }
        }

        /// <summary>
        /// sourcePath is relative to ServerPath.
        /// </summary>
        public async Task Download(string sourcePath, string localPath)
        {

            var path = Path.Combine(ServerPath, sourcePath);
            await CopyAsync(path, localPath);
        }

        /// <summary>
        /// The file is stored under its own name from FileInfo.Name inside the found or created
        /// folder.
        /// </summary>
        public async Task Upload(string localPath, string targetPath)
        {
            var folder = await GetFolder(targetPath);
            ValidateNode(folder);

            var fileBytes = File.ReadAllBytes(localPath);
            using (var stream = new MemoryStream(fileBytes))
            {
                var fileInfo = new FileInfo(localPath);
                await folder.Write(stream, fileInfo.Name);
                var folderFile = await folder.GetNode(fileInfo.Name);

                // If the folder reports an error after the write, the folder itself is validated
                // so that error surfaces as an exception.
                if (folder.HasError)
                {
                    folderFile = folder;
                }

                ValidateNode(folderFile);

                using (var result = await folderFile.Read())
                {
                    result.ToArray().SequenceEqual(stream.ToArray());
                }

            }
        }

        /// <summary>
        /// Maps the first error: text containing "DENIED" gives a permission message, text
        /// containing "FOUND" a not-found message, anything else a plain Exception with the error
        /// text.
        /// </summary>
        private void ValidateNode(Node folder)
        {
            if (folder == null)
            {
                throw new JALBEREXException("Path null.");
            }

            if (folder.HasError)
            {
                if (folder.Errors.FirstOrDefault().Contains("DENIED"))
                {
                    throw new JALBEREXException($"Permissão negada no path informado {folder.FullPath}");
                }

                if (folder.Errors.FirstOrDefault().Contains("FOUND"))
                {
                    throw new JALBEREXException($"Path não encontrado {folder.FullPath}");
                }

                throw new Exception(folder.Errors.FirstOrDefault());
            }
        }

        /// <summary>
        /// Returns false when the node is not found, otherwise the result of the delete.
        /// </summary>
        public async Task<bool> Delete(string targetPath)
        {
            var path = Path.Combine(ServerPath, targetPath);
            var folder = await Node.GetNode(path, _userColetor, _passwordColetor);
            if (folder != null)
            {
                return await folder.Delete();
            }
            return false;
        }
        /// <summary>
        /// Falls back to CreateFolder when the full path does not exist yet.
        /// </summary>
        private async Task<Node> GetFolder(string targetPath)
        {
            var path = Path.Combine(ServerPath, targetPath);
            var folder = await Node.GetNode(path, _userColetor, _passwordColetor);
            if (folder == null)
            {
                folder = await CreateFolder(targetPath);
            }
            return folder;
        }

        /// <summary>
        /// Walks the segments split on backslashes, creating each missing one inside the previous.
        /// Example: targetPath "a\b" checks ServerPath\a, creates "a" if absent, then checks
        /// ServerPath\a\b and creates "b" inside "a". A failed creation returns the parent with its
        /// error, which ValidateNode then raises.
        /// </summary>
        private async Task<Node> CreateFolder(string targetPath)
        {
            var folder = await Node.GetNode(ServerPath, _userColetor, _passwordColetor);
            if (folder != null)
            {
                var lastPart = targetPath.Split("\\");
                var path = ServerPath;
                foreach (var item in lastPart)
                {
                    path = Path.Combine(path, item);
                    var node = await Node.GetNode(path, _userColetor, _passwordColetor);
                    if (node == null)
                    {
                        node = await folder.CreateFolder(item);
                        if (node == null)
                        {
                            if (folder.HasError)
                            {
                                return folder;
                            }
                        }
                    }
                    folder = node;
                }
            }
            return folder;
        }

        /// <summary>
        /// Example: "\\srv/share/dir" is a root path; slashes become backslashes, the doubled
        /// backslash collapses to "\srv\share\dir", a trailing backslash is added, then the leading
        /// one is restored, giving "\\srv\share\dir\".
        /// </summary>
        private static string FormatPath(string path)
        {
            var rootPath = path.StartsWith(@"\\");
            path = path.Replace(@"/", @"\");
            path = path.Replace(@"\\", @"\");

            if (!path.EndsWith("\\"))
            {
                path += "\\";
            }
            if (rootPath)
            {
                return @"\" + path;
            }
            return path;
        }

        /// <summary>
        /// The caller owns the returned StreamReader and must dispose it.
        /// </summary>
        public StreamReader GetStreamReader(string path)
        {
            var file = GetFile(path);
            var streamReader = file.GetReaderStream();
            var stream = new StreamReader(streamReader);
            return stream;
        }

        /// <summary>
        /// Writes to the local file system, not the share, replacing any file at TargePath.
        /// </summary>
        public async Task SaveFile(byte[] file, string TargePath)
        {
            await File.WriteAllBytesAsync(TargePath, file);
        }
    }
}
