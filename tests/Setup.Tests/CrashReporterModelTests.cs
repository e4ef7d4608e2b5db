using System;
using System.Diagnostics;
using Intuit.Spc.Map.Features.Reporter;
using Intuit.Tax.Installers.Setup.Model;
using Xunit;

namespace Intuit.Tax.Installers.Setup.Tests
{
    public class CrashReporterModelTests
    {
        [Fact]
        public void ModelOfThrownExceptionCarriesItsErrorAndTheMachinesFigures()
        {
            Exception thrown = null;
            try
            {
                throw new InvalidOperationException("Install failed");
            }
            catch (Exception ex)
            {
                thrown = ex;
            }

            var model = new CrashReporterModel(new ProblemReport(thrown), thrown, null);

            Assert.Equal("Install failed", model.errorInformation.errorTitle);
            Assert.Equal(thrown.HResult.ToString(), model.errorInformation.errorCrashID);
            Assert.StartsWith("at ", model.errorInformation.errorSubTitle);
            Assert.Equal(Process.GetCurrentProcess().Id.ToString(), model.systemStateInformation.systemStateProcessID);
            Assert.True(long.Parse(model.systemStateInformation.systemStateTotalMemory) > 0);
            Assert.InRange(long.Parse(model.systemStateInformation.systemStateAvailableMemory), 1, long.Parse(model.systemStateInformation.systemStateTotalMemory));
            Assert.InRange(long.Parse(model.systemStateInformation.systemStateFreeSpace), 1, long.Parse(model.systemStateInformation.systemStateDiskSpace));
        }
    }
}
