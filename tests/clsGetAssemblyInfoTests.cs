/*
 * Checks every field of clsGetAssemblyInfo against the assembly attribute values set in the
 * project file.
 */
using System.Reflection;
using Xunit;

namespace ElvoRix.Tests
{
    public class clsGetAssemblyInfoTests
    {
        [Fact]
        public void EveryFieldHoldsWhatTheProjectFileSets()
        {
            var info = new clsGetAssemblyInfo();
            // Both projects are built in the same configuration.
            var configuration = typeof(clsGetAssemblyInfoTests).Assembly.GetCustomAttribute<AssemblyConfigurationAttribute>().Configuration;

            Assert.Equal("ElvoRix", info._asTitle);
            Assert.Equal("Helper classes: INI files, interface texts, assembly info, strings and network", info._asDescription);
            // The expected configuration is read from the test assembly itself, so the test passes
            // in Debug and in Release alike.
            Assert.Equal(configuration, info._asConfiguration);
            Assert.Equal("ElvoRix", info._asCompany);
            Assert.Equal("ElvoRix", info._asProduct);
            Assert.Equal("Copyright © ElvoRix 2026", info._asCopyright);
            Assert.Equal("ElvoRix", info._asTrademark);
            Assert.Equal("", info._asCulture);
            Assert.Equal("1.0.0", info._asVersion);
            // The build number is a separate field from the three-part version string.
            Assert.Equal("1", info._asBuildNr);
        }
    }
}
