/*
 * Lasso tool states: off, single-click selection, or lasso drawing.
 */
namespace PelvoZa.libSvOpenDistricts.MapTools
{
    public enum enumLassoMode { Off, Click, Lasso }
}
