using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using PelvoZa.libSvOpenDistricts.ViewModel;
using SilverlightHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SilverlightOpenDistricts.Tests
{
    /// <summary>
    /// The program started once for all tests through the host's code (its static wiring allows one start),
    /// with isolated storage and the cloud folder in a temporary folder; console input answers file dialogs.
    /// </summary>
    internal static class Shell
    {
        public static readonly string folder = Path.Combine(Path.GetTempPath(), "SilverlightOpenDistricts.Tests." + Guid.NewGuid().ToString("N"));
        public static readonly ViewModelBase viewModel;
        public static readonly bool welcomeShown;

        static Shell()
        {
            Directory.CreateDirectory(Path.Combine(folder, "cloud", "CurrentPlans"));
            Environment.SetEnvironmentVariable("SILVERLIGHT_ISOLATED_STORAGE", Path.Combine(folder, "storage"));
            Environment.SetEnvironmentVariable("DISTRBLDR_CLOUD_FOLDER", Path.Combine(folder, "cloud"));
            Host.Start();
            viewModel = (ViewModelBase)((FrameworkElement)Application.Current.RootVisual).DataContext;
            Assert.True(viewModel.isInitializeComplete);
            welcomeShown = ChildDialogOpen("Welcome");
            Run("click OKButton"); // the welcome window
        }

        /// <summary>Runs typed host commands; console input (for file dialogs) is given by answers, one a line.</summary>
        public static void Run(string command, params string[] answers)
        {
            TextReader input = Console.In;
            Console.SetIn(new StringReader(string.Join("\n", answers) + "\n"));
            try
            {
                Assert.True(Host.Run(command), command + ": " + UIDriver.LastError);
            }
            finally
            {
                Console.SetIn(input);
            }
        }

        /// <summary>File, New: a plan of the first plan type with its number of districts (or the count typed).</summary>
        public static void NewPlan(string districtCount = null)
        {
            Run("click btnFileNew");
            if (ChildDialogOpen("PlanOverwriteConfirmDlgView")) Run("click OKButton");
            Run("type txtBx_PlanName Test Plan");
            if (districtCount != null) Run("type txtBx_DistrictCount " + districtCount);
            Run("click OKButton");
        }

        public static bool ChildDialogOpen(string viewTypeName)
        {
            return UIDriver.Roots().SelectMany(UIDriver.Descendants).Any(e => e.GetType().Name == viewTypeName);
        }
    }
}
