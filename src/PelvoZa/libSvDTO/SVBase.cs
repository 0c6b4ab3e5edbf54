using System;
using System.Runtime.Serialization;

namespace PelvoZa.libSvDTO.supportDTO
{
    /// <summary>
    /// Common base data carried by service transfer objects.
    /// </summary>
    [DataContract]
    public class SVBase
    {
    }
}
