// Stand-in for Xamarin.Essentials (device side): handing a file to the device's viewer app. The viewer is the
// device's, so the stand-in keeps the files it was handed, in order, and tells the host of each (Opening).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        public static List<string> OpenedFiles { get; } = new List<string>();

        public static event Action<string> Opening;

        public static Task OpenAsync(OpenFileRequest request)
        {
            if (!File.Exists(request.File.FullPath))
                throw new FileNotFoundException("File not found.", request.File.FullPath);
            lock (OpenedFiles)
                OpenedFiles.Add(request.File.FullPath);
            Opening?.Invoke(request.File.FullPath);
            return Task.CompletedTask;
        }
    }

    public class OpenFileRequest
    {
        public string Title { get; set; }

        public ReadOnlyFile File { get; set; }
    }

    public class FileBase
    {
        public FileBase(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }

        public string FileName => Path.GetFileName(FullPath);
    }

    public class ReadOnlyFile : FileBase
    {
        public ReadOnlyFile(string fullPath) : base(fullPath)
        {
        }
    }

    public class FileResult : FileBase
    {
        public FileResult(string fullPath) : base(fullPath)
        {
        }
    }
}
