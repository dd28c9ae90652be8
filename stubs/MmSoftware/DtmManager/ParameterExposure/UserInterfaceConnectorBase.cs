// Stand-in for the DTM framework's link between the DTM and its UI functions
// (MmSoftware.DtmManager.ParameterExposure), written from the DTM's calls.
namespace MmSoftware.DtmManager.ParameterExposure
{
    using System;
    using System.Collections.Generic;
    using Fdt;
    using Fdt.Dtm;
    using Fdt.Dtm.UserInterface.Message;
    using MmSoftware.DtmManager.DtmUiMessages;
    using MmSoftware.DtmManager.FdtIntegration;

    /// <summary>Serves the requests of one open UI function.</summary>
    public abstract class UiMessageHandlerBase : DeviceModelPart
    {
        protected UiMessageHandlerBase(DeviceModelBase deviceModel) : base(deviceModel)
        {
        }

        protected virtual DtmResponseMessage ProcessRequest(DtmRequestMessage request, ProgressCallback<FdtList<DtmResponseMessage>> progressCallback)
        {
            throw new NotImplementedException();
        }

        internal DtmResponseMessage Process(DtmRequestMessage request)
        {
            return ProcessRequest(request, null);
        }
    }

    /// <summary>Serves the pages of an offline UI function from the offline dataset.</summary>
    public abstract class OfflineUiMessageHandlerBase : UiMessageHandlerBase
    {
        protected OfflineUiMessageHandlerBase(DeviceModelBase deviceModel) : base(deviceModel)
        {
        }
    }

    /// <summary>Serves the pages of an online UI function from the online dataset and the device.</summary>
    public abstract class OnlineUiMessageHandlerBase : UiMessageHandlerBase
    {
        protected OnlineUiMessageHandlerBase(DeviceModelBase deviceModel) : base(deviceModel)
        {
        }
    }

    /// <summary>Opens and closes the DTM's UI functions for the frame.</summary>
    public abstract class UserInterfaceConnectorBase : DeviceModelPart
    {
        private readonly Dictionary<int, Action<FdtList<DtmEventMessage>>> _openFunctions = new Dictionary<int, Action<FdtList<DtmEventMessage>>>();

        protected UserInterfaceConnectorBase(DeviceModelBase deviceModel) : base(deviceModel)
        {
        }

        protected virtual List<Type> GetKnownMessageTypes()
        {
            return new List<Type> { typeof(OfflineDataUpdateMessage) };
        }

        protected abstract UiMessageHandlerBase CreateMessageHandler(int functionId);

        public bool HasUiFunctionExecuted(int functionId)
        {
            return _openFunctions.ContainsKey(functionId);
        }
    }
}
