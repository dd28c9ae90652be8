// Stand-in for the FDT 2.0 common component that hosts a DTM in the frame
// (Fdt.Dtm.CommonComponent.Contract, Fdt.Dtm.Configuration): creates the device model and gives it
// the frame's services, written from the DTM's calls.
namespace Fdt.Dtm.Configuration
{
    public class RuntimeInformation
    {
        public RuntimeInformation(string dtmSystemTag)
        {
            DtmSystemTag = dtmSystemTag;
        }

        public string DtmSystemTag { get; private set; }
    }
}

namespace Fdt.Dtm.CommonComponent.Contract
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
    using Fdt.Dtm.Configuration;
    using Fdt.Frame;
    using MmSoftware.DtmManager.FdtIntegration;

    /// <summary>The DTM as the frame holds it: its device model and the frame's services.</summary>
    public class DtmComponent
    {
        private DtmComponent(FrameApplication frame, Type deviceModelType, string systemTag)
        {
            Frame = frame;
            RuntimeInformation = new RuntimeInformation(systemTag);
            DtmOperation = new DtmOperationRunner();
            Functions = new DtmFunctions();
            Logger = new DtmLogger();
            DeviceModel = (DeviceModelBase)Activator.CreateInstance(deviceModelType);
            DeviceModel.DtmComponent = this;
            DeviceModel.Initialize();
        }

        public DeviceModelBase DeviceModel { get; private set; }

        public FrameApplication Frame { get; private set; }

        public RuntimeInformation RuntimeInformation { get; private set; }

        public DtmOperationRunner DtmOperation { get; private set; }

        public DtmFunctions Functions { get; private set; }

        public DtmLogger Logger { get; private set; }

        /// <summary>Creates the DTM of the assembly's class marked [DtmDeviceModel].</summary>
        public static DtmComponent Create(FrameApplication frame, Assembly dtmAssembly, string systemTag)
        {
            Type deviceModelType = dtmAssembly.GetTypes().Single(type => type.GetCustomAttributes(typeof(DtmDeviceModelAttribute), false).Any());
            return new DtmComponent(frame, deviceModelType, systemTag);
        }
    }

    /// <summary>The UI functions open in the frame, as the DTM reaches them.</summary>
    public class DtmFunctions
    {
        private readonly List<Action<FdtList<DtmEventMessage>>> _openUiFunctions = new List<Action<FdtList<DtmEventMessage>>>();

        /// <summary>Hands the message to every open UI function.</summary>
        public void SendUiFunctionEvent(DtmEventMessage message)
        {
            foreach (var uiFunction in _openUiFunctions.ToList())
            {
                uiFunction(new FdtList<DtmEventMessage>(message));
            }
        }

        internal void Open(Action<FdtList<DtmEventMessage>> uiFunction)
        {
            _openUiFunctions.Add(uiFunction);
        }

        internal void Close(Action<FdtList<DtmEventMessage>> uiFunction)
        {
            _openUiFunctions.Remove(uiFunction);
        }
    }

    /// <summary>Keeps what the DTM logs, where the frame can read it.</summary>
    public class DtmLogger
    {
        private readonly List<string> _errors = new List<string>();

        public IList<string> Errors
        {
            get { return _errors; }
        }

        public void LogError(object sender, string message)
        {
            _errors.Add(message);
        }
    }
}
