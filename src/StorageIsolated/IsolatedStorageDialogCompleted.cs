/*
 * Callback signature raised when an isolated storage dialog finishes.
 */
using System;

namespace PelvoZa.libSvOpenDistricts.StorageIsolated
{
    public delegate void IsolatedStorageDialogCompletedHandler(object sender, EventArgs e);
}
