/*
 * Map interaction modes: explore, click, lasso, find and graph.
 */
namespace PelvoZa.libSvOpenDistricts.enumerations
{
    public enum enumMapMode { Explore, Click, Lasso, Find, Graph }
}
