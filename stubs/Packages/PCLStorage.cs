// Stand-in for the PCLStorage package (not served here): real files and folders. The local storage
// root is FileSystem.LocalStoragePath: the environment variable ELLEVEX_DATA_DIR when set (the device
// sets it to its data folder), else the user's LocalApplicationData; a caller may set it.
using System;
using System.IO;
using System.Threading.Tasks;

namespace PCLStorage
{
    /// <summary>
    /// Only two collision options exist in this stub, unlike PCLStorage, which also offers
    /// GenerateUniqueName and FailIfExists; the members also have other numbers here, so
    /// ReplaceExisting is 0 in this stub.
    /// </summary>
    public enum CreationCollisionOption { ReplaceExisting, OpenIfExists }

    public enum FileAccess { Read, ReadAndWrite }

    public interface IFile
    {
        string Name { get; }
        string Path { get; }
        Task<Stream> OpenAsync(FileAccess fileAccess);
        Task<string> ReadAllTextAsync();
        Task WriteAllTextAsync(string contents);
        Task DeleteAsync();
    }

    public interface IFolder
    {
        string Name { get; }
        string Path { get; }
        Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option);
        Task<IFile> GetFileAsync(string name);
        Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option);
        Task<IFolder> GetFolderAsync(string name);
    }

    public interface IFileSystem
    {
        IFolder LocalStorage { get; }
    }

    public class FileSystem : IFileSystem
    {
        public static string LocalStoragePath { get; set; } = Environment.GetEnvironmentVariable("ELLEVEX_DATA_DIR")
            ?? Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);

        public static IFileSystem Current { get; } = new FileSystem();

        public IFolder LocalStorage => new Folder(Directory.CreateDirectory(LocalStoragePath).FullName);
    }

    class File : IFile
    {
        public File(string path) { Path = path; }
        public string Name => System.IO.Path.GetFileName(Path);
        public string Path { get; }

        public Task<Stream> OpenAsync(FileAccess fileAccess) => Task.FromResult<Stream>(fileAccess == FileAccess.Read
            ? System.IO.File.OpenRead(Path)
            : new FileStream(Path, FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite));

        public Task<string> ReadAllTextAsync() => System.IO.File.ReadAllTextAsync(Path);
        public Task WriteAllTextAsync(string contents) => System.IO.File.WriteAllTextAsync(Path, contents);

        public Task DeleteAsync()
        {
            if (!System.IO.File.Exists(Path)) throw new FileNotFoundException(Path);
            System.IO.File.Delete(Path);
            return Task.CompletedTask;
        }
    }

    class Folder : IFolder
    {
        public Folder(string path) { Path = path; }
        public string Name => System.IO.Path.GetFileName(Path);
        public string Path { get; }

        public Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option)
        {
            var path = System.IO.Path.Combine(Path, desiredName);
            if (option == CreationCollisionOption.ReplaceExisting || !System.IO.File.Exists(path))
                System.IO.File.WriteAllBytes(path, new byte[0]);
            return Task.FromResult<IFile>(new File(path));
        }

        public Task<IFile> GetFileAsync(string name)
        {
            var path = System.IO.Path.Combine(Path, name);
            if (!System.IO.File.Exists(path)) throw new FileNotFoundException(path);
            return Task.FromResult<IFile>(new File(path));
        }

        public Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option)
        {
            var path = System.IO.Path.Combine(Path, desiredName);
            if (option == CreationCollisionOption.ReplaceExisting && Directory.Exists(path)) Directory.Delete(path, true);
            return Task.FromResult<IFolder>(new Folder(Directory.CreateDirectory(path).FullName));
        }

        public Task<IFolder> GetFolderAsync(string name)
        {
            var path = System.IO.Path.Combine(Path, name);
            if (!Directory.Exists(path)) throw new DirectoryNotFoundException(path);
            return Task.FromResult<IFolder>(new Folder(path));
        }
    }
}
