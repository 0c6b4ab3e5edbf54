using System;
using System.Windows;

namespace PelvoZa.libSvUtilities.Logging
{
    /// <summary>
    /// Tells the user of errors and notices, and records the errors that do not stop the work.
    /// </summary>
    public static class Log
    {
        /// <summary>Tells the user of the exception; true when there was one.</summary>
        public static bool HandleException(Exception ex)
        {
            if (ex == null)
            {
                return false;
            }
            Console.Error.WriteLine("Exception: " + ex);
            MessageBox.Show("An error occurred: " + ex.Message);
            return true;
        }

        /// <summary>Tells the user of the server's error message; true when there was one.</summary>
        public static bool HandleServerError(string callingMethod, string serverErrorMessage)
        {
            if (String.IsNullOrEmpty(serverErrorMessage))
            {
                return false;
            }
            Console.Error.WriteLine("Server error in " + callingMethod + " " + serverErrorMessage);
            MessageBox.Show("Server error: " + callingMethod + " " + serverErrorMessage);
            return true;
        }

        public static void HandleInternalError(string message)
        {
            Console.Error.WriteLine("Internal error: " + message);
            MessageBox.Show("Internal error: " + message);
        }

        public static void NotifyUser(string message)
        {
            MessageBox.Show(message);
        }

        /// <summary>Records the error; the user is not interrupted and the work goes on.</summary>
        public static void RecordNonFatalError(string message)
        {
            Console.Error.WriteLine("Non-fatal error: " + message);
        }
    }
}
