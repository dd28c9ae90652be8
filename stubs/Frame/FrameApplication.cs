// Plain stand-in for the FDT frame application that loads the DTM: its HART channel, its store of
// the saved dataset, its audit trail and the host of UI functions (which shows nothing). Not a frame; just enough for the DTM's code to run.
namespace Fdt.Frame.AuditTrail
{
    public class ParameterDescription
    {
        public ParameterDescription(string id, string value, string unit)
        {
            Id = id;
            Value = value;
            Unit = unit;
        }

        public string Id { get; private set; }

        public string Value { get; private set; }

        public string Unit { get; private set; }

        public string Descriptor { get; set; }
    }

    /// <summary>A parameter changed by the DTM: its original and its new value.</summary>
    public class AuditTrailEntry
    {
        public AuditTrailEntry(ParameterDescription originalValue, ParameterDescription newValue)
        {
            OriginalValue = originalValue;
            NewValue = newValue;
        }

        public ParameterDescription OriginalValue { get; private set; }

        public ParameterDescription NewValue { get; private set; }
    }
}

namespace Fdt.Frame
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using Fdt.Dtm.CommonComponent;
    using Fdt.Dtm.CommonComponent.Contract;
    using Fdt.Dtm.Ui;
    using Fdt.Frame.AuditTrail;
    using MmSoftware.DtmManager.Gui;

    public class FrameApplication
    {
        public FrameApplication(HartChannel channel)
        {
            Channel = channel;
            AuditTrail = new List<AuditTrailEntry>();
        }

        public HartChannel Channel { get; private set; }

        /// <summary>The dataset the DTM saved last: value by parameter id.</summary>
        public IDictionary<string, object> SavedDataset { get; private set; }

        public IList<AuditTrailEntry> AuditTrail { get; private set; }

        /// <summary>Loads the DTM: creates the class of the assembly marked [DtmDeviceModel].</summary>
        public DtmComponent LoadDtm(Assembly dtmAssembly, string systemTag = "DTM1")
        {
            return DtmComponent.Create(this, dtmAssembly, systemTag);
        }

        /// <summary>Opens a UI function: creates the GUI assembly's class marked [DtmUserInterfaceFunction(functionId)] and links it to the DTM.</summary>
        public UiFunctionBase OpenUiFunction(DtmComponent dtm, Assembly guiAssembly, int functionId)
        {
            Type[] types;
            try
            {
                types = guiAssembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // The WPF views do not load here; the UI functions do.
                types = e.Types.Where(type => type != null).ToArray();
            }

            Type type = types.Single(t => t.GetCustomAttributes(typeof(DtmUserInterfaceFunctionAttribute), false)
                .Cast<DtmUserInterfaceFunctionAttribute>().Any(attribute => attribute.FunctionId == functionId));
            WpfPlaceholders.Install();
            var uiFunction = (UiFunctionBase)Activator.CreateInstance(type);
            UserInterfaceFunctionComponent component = null;
            var send = dtm.DeviceModel.UserInterfaceAdapter.OpenUiFunction(functionId, events => component.RaiseDtmEvent(events));
            component = new UserInterfaceFunctionComponent(functionId, send);
            uiFunction.Open(component);
            return uiFunction;
        }

        public void CloseUiFunction(DtmComponent dtm, UiFunctionBase uiFunction)
        {
            uiFunction.Close();
            dtm.DeviceModel.UserInterfaceAdapter.CloseUiFunction(uiFunction.UserInterfaceFunctionComponent.FunctionId);
        }

        internal void SaveDataset(IDictionary<string, object> values)
        {
            SavedDataset = values;
        }
    }
}
