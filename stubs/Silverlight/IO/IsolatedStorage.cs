// Stand-in for Silverlight's isolated storage (System.IO.IsolatedStorage in System.Windows.dll): the site
// store is a folder on disk (SILVERLIGHT_ISOLATED_STORAGE, else "IsolatedStorage" under the user's local application
// data) with Silverlight's quota rules: 1 MB to start, IncreaseQuotaTo, writes past the quota fail.
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace System.IO.IsolatedStorage
{
    public class IsolatedStorageException : Exception
    {
        public IsolatedStorageException(string message) : base(message) { }
        public IsolatedStorageException(string message, Exception inner) : base(message, inner) { }
    }

    public sealed class IsolatedStorageFile : IDisposable
    {
        const long StartQuota = 1048576;
        readonly string root;
        readonly string files;
        readonly string quotaFile;

        IsolatedStorageFile()
        {
            root = Environment.GetEnvironmentVariable("SILVERLIGHT_ISOLATED_STORAGE");
            if (string.IsNullOrEmpty(root))
                root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "IsolatedStorage");
            files = Path.Combine(root, "files");
            quotaFile = Path.Combine(root, "quota.txt");
            Directory.CreateDirectory(files);
        }

        public static IsolatedStorageFile GetUserStoreForSite() { return new IsolatedStorageFile(); }

        #region quota
        public long Quota
        {
            get
            {
                long q;
                return File.Exists(quotaFile) && long.TryParse(File.ReadAllText(quotaFile).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out q) ? q : StartQuota;
            }
        }

        public long UsedSize
        {
            get { return new DirectoryInfo(files).EnumerateFiles("*", SearchOption.AllDirectories).Sum(f => f.Length); }
        }

        public long AvailableFreeSpace { get { return Math.Max(0, Quota - UsedSize); } }

        /// <summary>Raises the quota (the user agrees here); false when the new quota is not larger.</summary>
        public bool IncreaseQuotaTo(long newQuotaSize)
        {
            // Any size larger than the current quota is granted and saved without asking anyone;
            // Silverlight instead shows the user a dialog, allows the call only from a
            // user-initiated event handler and returns false when the user declines.
            if (newQuotaSize <= Quota) return false;
            File.WriteAllText(quotaFile, newQuotaSize.ToString(CultureInfo.InvariantCulture));
            return true;
        }
        #endregion

        #region files and directories
        internal string FullPath(string path)
        {
            string rel = (path ?? "").Replace('\\', '/').Trim('/');
            return rel.Length == 0 ? files : Path.Combine(files, rel);
        }

        public bool FileExists(string path) { return File.Exists(FullPath(path)); }
        public bool DirectoryExists(string path) { return Directory.Exists(FullPath(path)); }
        public void CreateDirectory(string dir) { Directory.CreateDirectory(FullPath(dir)); }

        public void DeleteDirectory(string dir)
        {
            try { Directory.Delete(FullPath(dir)); }
            catch (IOException ex) { throw new IsolatedStorageException("Unable to delete directory " + dir, ex); }
        }

        public void DeleteFile(string file)
        {
            if (!File.Exists(FullPath(file))) throw new IsolatedStorageException("Unable to delete file " + file);
            File.Delete(FullPath(file));
        }

        public string[] GetFileNames() { return GetFileNames("*"); }
        public string[] GetDirectoryNames() { return GetDirectoryNames("*"); }

        /// <summary>Names (without directory) of the files matching "dir/pattern" or "pattern".</summary>
        public string[] GetFileNames(string searchPattern)
        {
            string dir, pattern;
            Split(searchPattern, out dir, out pattern);
            return Directory.Exists(dir) ? Directory.GetFiles(dir, pattern).Select(Path.GetFileName).ToArray() : new string[0];
        }

        public string[] GetDirectoryNames(string searchPattern)
        {
            string dir, pattern;
            Split(searchPattern, out dir, out pattern);
            return Directory.Exists(dir) ? Directory.GetDirectories(dir, pattern).Select(Path.GetFileName).ToArray() : new string[0];
        }

        void Split(string searchPattern, out string dir, out string pattern)
        {
            string p = (searchPattern ?? "*").Replace('\\', '/').Trim('/');
            int slash = p.LastIndexOf('/');
            dir = FullPath(slash < 0 ? "" : p.Substring(0, slash));
            pattern = slash < 0 ? p : p.Substring(slash + 1);
            if (pattern.Length == 0) pattern = "*";
        }

        public DateTimeOffset GetCreationTime(string path)
        {
            return new DateTimeOffset(File.GetCreationTimeUtc(FullPath(path)));
        }

        public IsolatedStorageFileStream OpenFile(string path, FileMode mode) { return new IsolatedStorageFileStream(path, mode, this); }
        #endregion

        /// <summary>
        /// Dispose does nothing here, so the store stays usable afterwards; Silverlight's store
        /// throws ObjectDisposedException when used after Dispose.
        /// </summary>
        public void Dispose() { }
    }

    /// <summary>A file of the store; writing past the store's quota throws IsolatedStorageException.</summary>
    public class IsolatedStorageFileStream : FileStream
    {
        readonly IsolatedStorageFile store;

        public IsolatedStorageFileStream(string path, FileMode mode, IsolatedStorageFile isf)
            : this(path, mode, mode == FileMode.Append ? FileAccess.Write : FileAccess.ReadWrite, FileShare.None, isf) { }

        public IsolatedStorageFileStream(string path, FileMode mode, FileAccess access, FileShare share, IsolatedStorageFile isf)
            : base(Open(path, mode, isf), mode, access, share, 1)
        {
            store = isf;
        }

        static string Open(string path, FileMode mode, IsolatedStorageFile isf)
        {
            string full = isf.FullPath(path);
            if (!Directory.Exists(Path.GetDirectoryName(full)) || ((mode == FileMode.Open || mode == FileMode.Truncate) && !File.Exists(full)))
                throw new IsolatedStorageException("Operation not permitted on IsolatedStorageFileStream: " + path);
            return full;
        }

        void CheckGrowth(long newEnd)
        {
            long growth = newEnd - Length;
            if (growth > 0 && growth > store.AvailableFreeSpace) throw new IsolatedStorageException("Not enough space in isolated storage (quota " + store.Quota + " bytes)");
        }

        public override void Write(byte[] buffer, int offset, int count) { CheckGrowth(Position + count); base.Write(buffer, offset, count); }
        public override void Write(ReadOnlySpan<byte> buffer) { CheckGrowth(Position + buffer.Length); base.Write(buffer); }
        public override void WriteByte(byte value) { CheckGrowth(Position + 1); base.WriteByte(value); }
        public override void SetLength(long value) { CheckGrowth(value); base.SetLength(value); }
    }
}
