// Stands in for EzSmb: Node, a file, folder or server on an SMB share, as EzSmb's Node presents it
// (FullPath without the leading \\, null for a path that is not there, failed operations noted in
// Errors), with the SMB work done by SMBLibrary (SMB2 over TCP 445).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using SMBLibrary;
using SMBLibrary.Client;
using FileAttributes = SMBLibrary.FileAttributes;

namespace EzSmb
{
    public class Node
    {
        private readonly List<string> errors = new List<string>();
        private string server;
        private string share;
        private string path;
        private string userName;
        private string password;

        private Node()
        {
        }

        public string FullPath { get; private set; }
        public bool HasError => errors.Count > 0;
        public string[] Errors => errors.ToArray();

        /// <summary>The node at \\server\share\path, or null when it cannot be reached or is not there.</summary>
        public static Task<Node> GetNode(string path, string userName = null, string password = null)
        {
            return Task.Run(() =>
            {
                var parts = (path ?? string.Empty).Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0)
                {
                    return null;
                }
                var node = new Node
                {
                    server = parts[0],
                    share = parts.Length > 1 ? parts[1] : null,
                    path = string.Join("\\", parts.Skip(2)),
                    userName = userName,
                    password = password,
                    FullPath = string.Join("\\", parts),
                };
                if (node.share == null || node.path.Length == 0)
                {
                    return node.Session((client, store) => NTStatus.STATUS_SUCCESS) ? node : null;
                }
                var found = node.Session((client, store) =>
                {
                    var status = store.CreateFile(out var handle, out _, node.path, AccessMask.GENERIC_READ, FileAttributes.Normal,
                        ShareAccess.Read | ShareAccess.Write, CreateDisposition.FILE_OPEN, 0, null);
                    if (status == NTStatus.STATUS_SUCCESS)
                    {
                        store.CloseFile(handle);
                    }
                    return status;
                });
                return found ? node : null;
            });
        }

        public Task<Node> GetNode(string relatedPath)
        {
            return GetNode(Combine(relatedPath), userName, password);
        }

        public Task<Node[]> GetList(string filter = "*", string relatedPath = null)
        {
            return Task.Run(() =>
            {
                var target = Target(relatedPath);
                Node[] result = null;
                Session((client, store) =>
                {
                    var status = store.CreateFile(out var handle, out _, target, AccessMask.GENERIC_READ, FileAttributes.Directory,
                        ShareAccess.Read | ShareAccess.Write, CreateDisposition.FILE_OPEN, CreateOptions.FILE_DIRECTORY_FILE, null);
                    if (status != NTStatus.STATUS_SUCCESS)
                    {
                        return status;
                    }
                    status = store.QueryDirectory(out var entries, handle, filter ?? "*", FileInformationClass.FileDirectoryInformation);
                    store.CloseFile(handle);
                    if (status == NTStatus.STATUS_NO_MORE_FILES)
                    {
                        status = NTStatus.STATUS_SUCCESS;
                    }
                    var basePath = Combine(relatedPath);
                    result = (entries ?? new List<QueryDirectoryFileInformation>()).OfType<FileDirectoryInformation>()
                        .Where(e => e.FileName != "." && e.FileName != "..")
                        .Select(e => new Node
                        {
                            server = server,
                            share = share,
                            path = Join(target, e.FileName),
                            userName = userName,
                            password = password,
                            FullPath = basePath + "\\" + e.FileName,
                        })
                        .ToArray();
                    return status;
                });
                return result;
            });
        }

        public Task<MemoryStream> Read(string relatedPath = null)
        {
            return Task.Run(() =>
            {
                var target = Target(relatedPath);
                MemoryStream result = null;
                Session((client, store) =>
                {
                    var status = store.CreateFile(out var handle, out _, target, AccessMask.GENERIC_READ | AccessMask.SYNCHRONIZE, FileAttributes.Normal,
                        ShareAccess.Read, CreateDisposition.FILE_OPEN, CreateOptions.FILE_NON_DIRECTORY_FILE | CreateOptions.FILE_SYNCHRONOUS_IO_ALERT, null);
                    if (status != NTStatus.STATUS_SUCCESS)
                    {
                        return status;
                    }
                    var stream = new MemoryStream();
                    long offset = 0;
                    while (true)
                    {
                        status = store.ReadFile(out var data, handle, offset, (int)client.MaxReadSize);
                        if (status == NTStatus.STATUS_END_OF_FILE || (status == NTStatus.STATUS_SUCCESS && data.Length == 0))
                        {
                            status = NTStatus.STATUS_SUCCESS;
                            break;
                        }
                        if (status != NTStatus.STATUS_SUCCESS)
                        {
                            break;
                        }
                        stream.Write(data, 0, data.Length);
                        offset += data.Length;
                    }
                    store.CloseFile(handle);
                    if (status == NTStatus.STATUS_SUCCESS)
                    {
                        stream.Position = 0;
                        result = stream;
                    }
                    return status;
                });
                return result;
            });
        }

        /// <summary>Writes the stream to the file relatedPath under this folder, replacing it.</summary>
        public Task<bool> Write(Stream stream, string relatedPath = null)
        {
            return Task.Run(() =>
            {
                var target = Target(relatedPath);
                return Session((client, store) =>
                {
                    var status = store.CreateFile(out var handle, out _, target, AccessMask.GENERIC_WRITE | AccessMask.SYNCHRONIZE, FileAttributes.Normal,
                        ShareAccess.None, CreateDisposition.FILE_OVERWRITE_IF, CreateOptions.FILE_NON_DIRECTORY_FILE | CreateOptions.FILE_SYNCHRONOUS_IO_ALERT, null);
                    if (status != NTStatus.STATUS_SUCCESS)
                    {
                        return status;
                    }
                    stream.Position = 0;
                    var buffer = new byte[(int)client.MaxWriteSize];
                    long offset = 0;
                    int read;
                    while (status == NTStatus.STATUS_SUCCESS && (read = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        status = store.WriteFile(out var written, handle, offset, buffer.Take(read).ToArray());
                        offset += written;
                    }
                    store.CloseFile(handle);
                    return status;
                });
            });
        }

        public Task<Node> CreateFolder(string folderName, string relatedPath = null)
        {
            return Task.Run(async () =>
            {
                var target = Join(Target(relatedPath), folderName);
                var created = Session((client, store) =>
                {
                    var status = store.CreateFile(out var handle, out _, target, AccessMask.GENERIC_READ, FileAttributes.Directory,
                        ShareAccess.Read | ShareAccess.Write, CreateDisposition.FILE_CREATE, CreateOptions.FILE_DIRECTORY_FILE, null);
                    if (status == NTStatus.STATUS_SUCCESS)
                    {
                        store.CloseFile(handle);
                    }
                    return status;
                });
                return created ? await GetNode(Join(relatedPath, folderName)) : null;
            });
        }

        public Task<bool> Delete(string relatedPath = null)
        {
            return Task.Run(() =>
            {
                var target = Target(relatedPath);
                return Session((client, store) =>
                {
                    var status = store.CreateFile(out var handle, out _, target, AccessMask.GENERIC_WRITE | AccessMask.DELETE | AccessMask.SYNCHRONIZE, FileAttributes.Normal,
                        ShareAccess.None, CreateDisposition.FILE_OPEN, CreateOptions.FILE_DELETE_ON_CLOSE, null);
                    if (status == NTStatus.STATUS_SUCCESS)
                    {
                        store.CloseFile(handle);
                    }
                    return status;
                });
            });
        }

        /// <summary>A stream over the file's content; null (with an error noted) when it cannot be read.</summary>
        public Stream GetReaderStream(string relatedPath = null)
        {
            // The whole file is read into memory before this returns, and the caller blocks on
            // Read's task. EzSmb's reader stream instead fetches the file from the share as it is
            // read.
            return Read(relatedPath).Result;
        }

        private string Target(string relatedPath)
        {
            return Join(path, relatedPath);
        }

        private string Combine(string relatedPath)
        {
            return Join(FullPath, relatedPath);
        }

        private static string Join(string left, string right)
        {
            var parts = new[] { left, right }
                .SelectMany(p => (p ?? string.Empty).Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries));
            return string.Join("\\", parts);
        }

        /// <summary>
        /// Connects, signs in and opens the share, runs the work, and signs out. A failure is noted in
        /// Errors by its NT status name (STATUS_ACCESS_DENIED, STATUS_OBJECT_NAME_NOT_FOUND...).
        /// </summary>
        private bool Session(Func<SMB2Client, ISMBFileStore, NTStatus> work)
        {
            var client = new SMB2Client();
            try
            {
                if (!client.Connect(server, SMBTransportType.DirectTCPTransport))
                {
                    errors.Add($"Connection failed: {server}");
                    return false;
                }
                var status = client.Login(string.Empty, userName ?? string.Empty, password ?? string.Empty);
                if (status != NTStatus.STATUS_SUCCESS)
                {
                    errors.Add(status.ToString());
                    return false;
                }
                // With no share, the work is skipped and true is returned. On a server node,
                // GetList therefore gives null, unlike EzSmb, which lists the server's shares
                // there. Write and Delete report true without touching anything.
                if (share == null)
                {
                    client.Logoff();
                    return true;
                }
                var store = client.TreeConnect(share, out status);
                if (status != NTStatus.STATUS_SUCCESS)
                {
                    errors.Add(status.ToString());
                    client.Logoff();
                    return false;
                }
                status = work(client, store);
                store.Disconnect();
                client.Logoff();
                if (status != NTStatus.STATUS_SUCCESS)
                {
                    errors.Add(status.ToString());
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                errors.Add(ex.Message);
                return false;
            }
            finally
            {
                client.Disconnect();
            }
        }
    }
}
