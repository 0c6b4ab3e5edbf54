/*
 * Callback raised with EventArgs when summary grid data changes.
 */
using System;

namespace PelvoZa.libSvOpenDistricts.SummaryDataGrid
{
    public delegate void SummaryDataGridDataChangedEventHandler(EventArgs e);
}
