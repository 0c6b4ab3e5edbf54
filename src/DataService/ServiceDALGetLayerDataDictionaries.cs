namespace PelvoZa.libSvOpenDistricts.DataService
{
}
