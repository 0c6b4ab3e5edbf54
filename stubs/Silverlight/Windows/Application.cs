// Stand-in for Silverlight's Application (System.Windows.dll) with XAML loading and resources embedded in the assemblies,
// MessageBox (prints), HtmlPage (prints what it would open) and PrintDocument (prints what it would print).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Resources;
using System.Xml.Linq;

namespace System.Windows
{
    public class StartupEventArgs : EventArgs
    {
    }

    public delegate void StartupEventHandler(object sender, StartupEventArgs e);

    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }
        public ResourceDictionary Resources { get; set; } = new ResourceDictionary();
        UIElement rootVisual;

        /// <summary>The application's main element; setting it raises Loaded on it and on every element under it.</summary>
        public UIElement RootVisual
        {
            get { return rootVisual; }
            set
            {
                rootVisual = value;
                // Loaded is raised at once, inside this setter and on every set, whereas
                // Silverlight raises Loaded later, after the tree has been laid out.
                if (value != null) FrameworkElement.RaiseLoadedDeep(value);
            }
        }

        public event StartupEventHandler Startup;

        #region host
        /// <summary>The host raises Startup once after creating the application (the plug-in does it in Silverlight).</summary>
        public void RaiseStartup()
        {
            Startup?.Invoke(this, new StartupEventArgs());
        }
        #endregion

        #region resources
        /// <summary>Builds the XAML resource at <paramref name="resourceLocator"/> (/Assembly;component/path.xaml) onto the component.</summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            var info = GetResourceStream(resourceLocator, component.GetType().Assembly);
            if (info == null) throw new Markup.XamlParseException("XAML resource not found: " + resourceLocator);
            XDocument doc;
            using (info.Stream) doc = XDocument.Load(info.Stream);
            Markup.XamlLoader.Load(component, doc.Root);
        }

        /// <summary>Opens an embedded resource by "/Assembly;component/path" (resource LogicalName = the path); null when there is none.</summary>
        public static StreamResourceInfo GetResourceStream(Uri uriResource)
        {
            return GetResourceStream(uriResource, Current == null ? Assembly.GetEntryAssembly() : Current.GetType().Assembly);
        }

        static StreamResourceInfo GetResourceStream(Uri uri, Assembly defaultAssembly)
        {
            string s = uri.OriginalString;
            string path = s;
            Assembly asm = defaultAssembly;
            int comp = s.IndexOf(";component/", StringComparison.OrdinalIgnoreCase);
            if (comp >= 0)
            {
                string name = s.Substring(0, comp).TrimStart('/');
                path = s.Substring(comp + ";component/".Length);
                asm = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => string.Equals(a.GetName().Name, name, StringComparison.OrdinalIgnoreCase));
                if (asm == null)
                {
                    try { asm = Assembly.Load(name); } catch (Exception) { return null; }
                }
            }
            if (asm == null) return null;
            string wanted = Normalize(path);
            string res = asm.GetManifestResourceNames().FirstOrDefault(r => string.Equals(Normalize(r), wanted, StringComparison.OrdinalIgnoreCase));
            if (res == null) return null;
            return new StreamResourceInfo(asm.GetManifestResourceStream(res));
        }

        static string Normalize(string p)
        {
            return p.Replace('\\', '/').TrimStart('/');
        }
        #endregion
    }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            Console.WriteLine("MessageBox: " + messageBoxText);
            return MessageBoxResult.OK;
        }
    }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
        public StreamResourceInfo(Stream stream) { Stream = stream; }
        public Stream Stream { get; private set; }
    }
}

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        public static HtmlWindow Window { get; } = new HtmlWindow();
    }

    public class HtmlWindow
    {
        public void Navigate(Uri navigateToUri, string target)
        {
            Console.WriteLine("HtmlPage: would open " + navigateToUri.OriginalString + " in " + target);
        }
    }
}

namespace System.Windows.Printing
{
    public class PrintPageEventArgs : EventArgs
    {
        public UIElement PageVisual { get; set; }
        public bool HasMorePages { get; set; }
    }

    public class PrintDocument
    {
        public event EventHandler<PrintPageEventArgs> PrintPage;

        /// <summary>Raises PrintPage for each page and says on standard output what would be printed.</summary>
        public void Print(string documentName)
        {
            // No print dialog is shown, and the loop stops after 100 pages even while HasMorePages
            // stays true; Silverlight first shows a print dialog and keeps raising PrintPage for
            // as long as HasMorePages is true.
            int page = 0;
            PrintPageEventArgs e;
            do
            {
                e = new PrintPageEventArgs();
                PrintPage?.Invoke(this, e);
                page++;
                string visual = e.PageVisual == null ? "nothing" : e.PageVisual.DescribeForHost() ?? e.PageVisual.GetType().Name;
                Console.WriteLine("PrintDocument: would print '" + documentName + "' page " + page + ": " + visual);
            }
            while (e.HasMorePages && page < 100);
        }
    }
}
