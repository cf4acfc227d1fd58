using System;
using System.Linq;
using System.Reflection;
using Fdt.Dtm.CommonComponent.Contract.Configuration;
using Xunit;

namespace DtmUi.Tests
{
    public class UiFunctionTests
    {
        /// <summary>
        /// The frame starts the UI function whose class carries the function id the DTM lists; the
        /// classes are found in the UI assemblies by their DtmUserInterfaceFunction attributes.
        /// </summary>
        [Theory]
        [InlineData(11, "Brarivik.Fdt2.Ui.ConfigContainer.WpfTreeBlockFunction")]
        [InlineData(16, "Brarivik.Fdt2.Ui.ConfigContainer.WpfTreeBlockFunction")]
        [InlineData(20, "Brarivik.Fdt2.Ui.ConfigContainer.WpfLicenseFunction")]
        [InlineData(20001, "Brarivik.Fdt2.RfidDtm.Ui.WpfLogTRFID")]
        [InlineData(20002, "Brarivik.Fdt2.RfidDtm.Ui.WpfTestTRFID")]
        public void UiFunctionIds_LeadToTheirFunctionClass(int functionId, string className)
        {
            var assemblies = new[] { typeof(Brarivik.Fdt2.Ui.ConfigContainer.GuiFunction).Assembly, typeof(Brarivik.Fdt2.RfidDtm.Ui.WpfTestTRFID).Assembly };
            var classes = assemblies.SelectMany(Loadable)
                .Where(t => t.GetCustomAttributes<DtmUserInterfaceFunctionAttribute>().Any(a => a.FunctionId == functionId))
                .Select(t => t.FullName);
            Assert.Equal(new[] { className }, classes);
        }

        private static Type[] Loadable(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                // WPF controls cannot be loaded here; the function classes can.
                return ex.Types.Where(t => t != null).ToArray();
            }
        }
    }
}
