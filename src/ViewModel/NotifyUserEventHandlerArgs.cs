/*
 * Bundles a message string with an exception into one object, filled by the constructor.
 */
using System;
using System.Windows;

namespace PelvoZa.libSvOpenDistricts.ViewModel
{
    public class NotifyUserEventHandlerArgs
    {
        public String message;
        public Exception ex;

        /// <summary>
        /// Stores both arguments as given, with no checks, so either may be null.
        /// </summary>
        public NotifyUserEventHandlerArgs(String message, Exception ex) 
        {
            this.message = message;
            this.ex = ex;
        }
    }
}
