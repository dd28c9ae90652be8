/*
 * Supplies port information. GetPortInfo builds a fixed PortInfo and sets it as the operation's
 * result, running synchronously through the device component's DtmOperation.
 */
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Fdt.Dtm.Network;
using System;

using MmSoftware.DtmManager.FdtIntegration;

namespace ZALVORIO.IP0304.Dtm.Ports
{
    class PortsProvider : PortsBase
    {
        private readonly DeviceModelBase _deviceModel;
        
        public PortsProvider(DeviceModelBase deviceModel) :
            base(deviceModel.DtmComponent.DtmOperation, DtmOperationExecutionType.Synchronous)
        {
            _deviceModel = deviceModel;
        }

        public override void GetPortInfo(ManualDtmOperation<PortInfo> operation)
        {
            // The result is set on the operation, so a null one is rejected first.
            if (operation == null)
                throw new ArgumentNullException("operation");

            // One port with fixed id, label, name and type strings, a false flag and 0, plus one
            // physical layer and one data link layer entry. The same content is built on every
            // call.
            PortInfo portInfo = new PortInfo(new Fdt.FdtList<Port>(new Port("port_id", "port_label", "port_name", "port_type", false, 0, new Fdt.FdtList<PhysicalLayer>(new PhysicalLayer(Guid.Empty, "physicalLayer_name")), new Fdt.FdtList<DataLinkLayer>(new DataLinkLayer(Guid.Empty, "dataLinkLayer_name")))));
            operation.SetResult(portInfo);
        }
    }
}
