/*
 * Message handler that UserInterfaceConnector creates for the offline parameter UI function.
 * ProcessRequest hands each request and its progress callback to the base handler and returns that
 * handler's response.
 */
using Fdt.Dtm;
using Fdt.Dtm.UserInterface.Message;

using MmSoftware.DtmManager.FdtIntegration;
using MmSoftware.DtmManager.ParameterExposure;

namespace ZALVORIO.IP0304.Dtm.ParameterExposure
{
    public class OfflineUiMessageHandler : OfflineUiMessageHandlerBase
    {
        public OfflineUiMessageHandler(DeviceModelBase deviceModel) : base(deviceModel)
        {
        }

        /// <summary>
        /// The response comes entirely from OfflineUiMessageHandlerBase.
        /// </summary>
        protected override DtmResponseMessage ProcessRequest(DtmRequestMessage request, Fdt.ProgressCallback<Fdt.FdtList<DtmResponseMessage>> progressCallback)
        {
            return base.ProcessRequest(request, progressCallback);
        }
    }
}
