/*
 * Checks what loading the DTM provides without any connection. Every component property must be
 * set. The function list offers offline parameters (id 5, enabled and the default) and online
 * parameters (id 6, disabled on a fresh load).
 */
using System.Linq;
using Xunit;

namespace ZALVORIO.IP0304.Dtm.Tests
{
    public class StartTests
    {
        [Fact]
        public void FrameStartCreatesEveryPartAndOffersOfflineFunction()
        {
            var model = TestFrame.Load();

            // Assert.All applies Assert.NotNull to each component and reports every one that
            // fails, not only the first.
            Assert.All(new object[]
            {
                model.CommunicationProvider, model.OnlineOperations, model.OfflineDataset, model.OnlineDataset,
                model.UserInterfaceAdapter, model.HardwareInformation, model.InstanceData, model.DeviceData,
                model.Reporting, model.NetworkData, model.ProcessData, model.Ports, model.CommandFunction
            }, Assert.NotNull);
            var functions = model.FunctionInfo.FunctionItems;
            Assert.Equal(new[] { 5, 6 }, functions.Select(f => f.FunctionId));
            Assert.Equal("Offline Parameters", functions[0].Label);
            Assert.True(functions[0].IsEnabled);
            Assert.Equal("Online Parameters", functions[1].Label);
            Assert.False(functions[1].IsEnabled);
            Assert.Equal(5, model.FunctionInfo.DefaultFunctionId);
            // Audit trail support is offered for the same two function ids, in the same order.
            Assert.Equal(new[] { 5, 6 }, model.SupportedAuditTrailFunctions.Select(f => f.Key));
        }
    }
}
