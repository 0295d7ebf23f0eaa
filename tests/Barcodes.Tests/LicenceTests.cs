/*
 * Checks that each of the three barcode controls refuses to be constructed when no licence is
 * present.
 */
using System;
using System.ComponentModel;
using Infragistics.Win.DataVisualization;
using Xunit;

namespace Infragistics.Tests
{
    public class LicenceTests
    {
        [Theory]
        [InlineData(typeof(UltraQRCodeBarcode))]
        [InlineData(typeof(UltraPdf417Barcode))]
        [InlineData(typeof(UltraMaxiCodeBarcode))]
        public void ControlIsRefusedWithoutLicence(Type control)
        {
            Exception ex = Record.Exception(() => Activator.CreateInstance(control));
            // Activator wraps constructor exceptions in TargetInvocationException, and
            // GetBaseException unwraps to the innermost one.
            Assert.IsType<LicenseException>(ex.GetBaseException());
        }
    }
}
