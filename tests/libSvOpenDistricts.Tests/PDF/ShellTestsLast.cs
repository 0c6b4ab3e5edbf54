using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

[assembly: TestCollectionOrderer("PelvoZa.libSvOpenDistricts.Tests.PDF.ShellTestsLast", "libSvOpenDistricts.Tests")]

namespace PelvoZa.libSvOpenDistricts.Tests.PDF
{
    /// <summary>
    /// Runs the tests that start the whole shell after the others: the shell's Initialize makes its own
    /// census geometry, summary grid and plan the process-wide instances, in place of the library tests' ones.
    /// </summary>
    public class ShellTestsLast : ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
        {
            return testCollections.OrderBy(c => c.DisplayName.Contains(".PDF.") ? 1 : 0);
        }
    }
}
