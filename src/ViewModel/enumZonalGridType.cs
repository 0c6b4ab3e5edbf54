/*
 * Declares the notify-user and refresh-view callbacks and enumerates the district build
 * operations: Lasso, Cut, Paste, Undo and Shaded.
 */
using System;

namespace PelvoZa.libSvOpenDistricts.ViewModel
{
    public delegate void NotifyUserEventHandler(NotifyUserEventHandlerArgs e);
    public delegate void RefreshViewEventHandler(EventArgs e);
    public enum DistrictBuildTypes { Lasso, Cut, Paste, Undo, Shaded }
}
