// Stand-in for the FDT 2.0 common components' user-interface types (Fdt.Deployment, Fdt.Dtm.Ui,
// Fdt.Dtm.CommonComponent and the UI modes of .Contract and .Contract.Configuration), written from
// the GUI's calls.
namespace Fdt.Deployment
{
    using System;

    public enum UiControlType
    {
        WindowsPresentationFoundation
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DtmUserInterfaceFunctionControlAttribute : Attribute
    {
        public DtmUserInterfaceFunctionControlAttribute(UiControlType controlType)
        {
            ControlType = controlType;
        }

        public UiControlType ControlType { get; private set; }
    }
}

namespace Fdt.Dtm.Ui
{
    using System;

    /// <summary>Marks the class that the frame creates for a UI function id.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DtmUserInterfaceFunctionAttribute : Attribute
    {
        public DtmUserInterfaceFunctionAttribute(int functionId)
        {
            FunctionId = functionId;
        }

        public int FunctionId { get; private set; }
    }

    /// <summary>Where a UI function's data comes from.</summary>
    public enum DataSource
    {
        OfflineGui,
        OnlineGui
    }
}

namespace Fdt.Dtm.CommonComponent
{
    using System;
    using Fdt.Dtm.UserInterface.Message;

    /// <summary>An open UI function's link to its DTM: requests go to the DTM, events come from it.</summary>
    public class UserInterfaceFunctionComponent
    {
        private readonly Func<DtmRequestMessage, DtmResponseMessage> _send;

        public UserInterfaceFunctionComponent(int functionId, Func<DtmRequestMessage, DtmResponseMessage> send)
        {
            FunctionId = functionId;
            _send = send;
        }

        public int FunctionId { get; private set; }

        public event Action<FdtList<DtmEventMessage>> DtmEventReceived;

        public DtmResponseMessage SendRequest(DtmRequestMessage request)
        {
            return _send(request);
        }

        public void RaiseDtmEvent(FdtList<DtmEventMessage> eventMessages)
        {
            var received = DtmEventReceived;
            if (received != null)
            {
                received(eventMessages);
            }
        }
    }
}

namespace Fdt.Dtm.CommonComponent.Contract
{
    public enum OperationMode
    {
        Offline,
        Online
    }
}

namespace Fdt.Dtm.CommonComponent.Contract.Configuration
{
    public enum UiOperationMode
    {
        OfflineUi,
        OnlineUi
    }
}
