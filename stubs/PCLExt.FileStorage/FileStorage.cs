// Stand-in for the PCLExt.FileStorage package (not served): only what ObjectRepository calls,
// over System.IO. The local root folder is the app's local data folder on this machine.
using System;
using System.IO;

namespace PCLExt.FileStorage
{
    public enum CreationCollisionOption
    {
        OpenIfExists
    }

    public interface IFile
    {
        string Path { get; }
    }

    public class BaseFile : IFile
    {
        public BaseFile(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }

    public class BaseFolder
    {
        public BaseFolder(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public IFile CreateFile(string desiredName, CreationCollisionOption option)
        {
            Directory.CreateDirectory(Path);
            var path = System.IO.Path.Combine(Path, desiredName);
            if (!File.Exists(path))
                File.WriteAllBytes(path, new byte[0]);
            return new BaseFile(path);
        }
    }
}

namespace PCLExt.FileStorage.Folders
{
    public class LocalRootFolder : BaseFolder
    {
        public LocalRootFolder() : base(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create))
        {
        }
    }
}
