// Stand-in for the Silverlight SDK's ChildWindow (System.Windows.Controls.dll) and Silverlight's SaveFileDialog /
// OpenFileDialog: the windows are kept in a list of open windows; the dialogs read the chosen path from standard input.
using System;
using System.Collections.Generic;
using System.IO;

namespace System.Windows.Controls
{
    /// <summary>A modal window: Show() opens it, setting DialogResult or Close() closes it and raises Closed.</summary>
    public class ChildWindow : ContentControl
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(object), typeof(ChildWindow));
        static readonly List<ChildWindow> open = new List<ChildWindow>();
        bool? dialogResult;

        public object Title { get { return GetValue(TitleProperty); } set { SetValue(TitleProperty, value); } }
        public event EventHandler Closed;

        /// <summary>The open windows, the last opened last.</summary>
        public static IList<ChildWindow> OpenWindows { get { return open.ToArray(); } }

        public bool IsOpen { get { return open.Contains(this); } }

        public bool? DialogResult
        {
            get { return dialogResult; }
            set
            {
                dialogResult = value;
                if (value != null) Close();
            }
        }

        public void Show()
        {
            if (open.Contains(this)) return;
            dialogResult = null;
            open.Add(this);
            RaiseLoadedDeep(this);
        }

        public void Close()
        {
            if (!open.Remove(this)) return;
            Closed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class SaveFileDialog
    {
        string path;

        public string Filter { get; set; }
        public string DefaultExt { get; set; }
        public string SafeFileName { get { return path == null ? "" : Path.GetFileName(path); } }

        /// <summary>Asks on the console for the path to save to (the next input line; an empty line or end of input cancels).</summary>
        public bool? ShowDialog()
        {
            Console.WriteLine("SaveFileDialog (" + Filter + "): enter the path to save to, empty line cancels:");
            string line = Console.In.ReadLine();
            if (string.IsNullOrWhiteSpace(line)) { path = null; return false; }
            path = line.Trim();
            if (Path.GetExtension(path).Length == 0 && !string.IsNullOrEmpty(DefaultExt)) path += "." + DefaultExt.TrimStart('.');
            return true;
        }

        public Stream OpenFile()
        {
            if (path == null) throw new InvalidOperationException("No file was chosen");
            return File.Create(path);
        }
    }

    public class OpenFileDialog
    {
        public string Filter { get; set; }
        public bool Multiselect { get; set; }
        public FileInfo File { get; private set; }

        /// <summary>Asks on the console for the path of the file to open (the next input line; an empty line or end of input cancels).</summary>
        public bool? ShowDialog()
        {
            Console.WriteLine("OpenFileDialog (" + Filter + "): enter the path of the file to open, empty line cancels:");
            string line = Console.In.ReadLine();
            File = null;
            if (string.IsNullOrWhiteSpace(line)) return false;
            var fi = new FileInfo(line.Trim());
            if (!fi.Exists)
            {
                Console.WriteLine("OpenFileDialog: no such file: " + fi.FullName);
                return false;
            }
            File = fi;
            return true;
        }
    }
}
