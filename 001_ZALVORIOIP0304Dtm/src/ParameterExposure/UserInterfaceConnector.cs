/*
 * Chooses the user interface message handler for a UI function id. The offline parameter function
 * id gets an OfflineUiMessageHandler and the online one gets an OnlineUiMessageHandler, both built
 * over the same device model.
 */
using System;
using System.Collections.Generic;

using MmSoftware.DtmManager.FdtIntegration;
using MmSoftware.DtmManager.ParameterExposure;

namespace ZALVORIO.IP0304.Dtm.ParameterExposure
{
    class UserInterfaceConnector : UserInterfaceConnectorBase
    {
        public UserInterfaceConnector(DeviceModelBase deviceModel) : base(deviceModel)
        {
        }

        protected override List<System.Type> GetKnownMessageTypes()
        {
            return base.GetKnownMessageTypes();
        }

        protected override UiMessageHandlerBase CreateMessageHandler(int functionId)
        {
            // Offline parameters
            if (functionId == Shared.Constants.OfflineParameterUiFunctionId)
                return new OfflineUiMessageHandler(DeviceModel);

            // Online parameters
            if (functionId == Shared.Constants.OnlineParameterUiFunctionId)
                return new OnlineUiMessageHandler(DeviceModel);

            // Every other id fails with an ApplicationException whose message carries the id,
            // formatted with the invariant culture so it reads the same under any locale.
            throw new ApplicationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Message handler for user interface function (id={0}) is not implemented.", functionId));
        }
    }
}
