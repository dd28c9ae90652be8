// Stand-in for the DTM framework's FDT integration (MmSoftware.DtmManager.FdtIntegration): the
// device model base that the frame creates and the parts it holds, written from the DTM's calls.
namespace MmSoftware.DtmManager.FdtIntegration
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using Fdt.Dtm.CommonComponent.Contract;
    using Fdt.Dtm.CommonComponent.Contract.Configuration;
    using Fdt.Dtm.Functions;
    using MmSoftware.DtmManager.Communication;
    using MmSoftware.DtmManager.Communication.BusMapping;
    using MmSoftware.DtmManager.Globalization;
    using MmSoftware.DtmManager.Parameter;
    using MmSoftware.DtmManager.ParameterExposure;
    using MmSoftware.DtmManager.ParameterExposure.Reporting;

    /// <summary>Marks the class that the frame creates as the DTM's device model.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DtmDeviceModelAttribute : Attribute
    {
    }

    public enum DtmOperationExecutionType
    {
        Synchronous,
        Blocking
    }

    /// <summary>
    /// The DTM's device model: the frame creates it through a DtmComponent, which runs the Create*
    /// overrides, InitializeFunctionInfo and CustomInitialize (see Initialize).
    /// </summary>
    public abstract class DeviceModelBase
    {
        private readonly Dictionary<Guid, BusMappingModelBase> _busMappingModels = new Dictionary<Guid, BusMappingModelBase>();
        private readonly List<KeyValuePair<int, bool>> _auditTrailFunctions = new List<KeyValuePair<int, bool>>();

        protected DeviceModelBase()
        {
            ResourceProvider = new ResourceProvider();
        }

        public DtmComponent DtmComponent { get; internal set; }

        public ResourceProvider ResourceProvider { get; private set; }

        public CultureInfo CurrentCulture
        {
            get { return ResourceProvider.CurrentCulture; }
            set { ResourceProvider.CurrentCulture = value; }
        }

        public CommunicationProviderBase CommunicationProvider { get; private set; }

        public OnlineOperationBase OnlineOperations { get; private set; }

        public OfflineParameterModel OfflineDataset { get; private set; }

        public OnlineParameterModel OnlineDataset { get; private set; }

        public UserInterfaceConnectorBase UserInterfaceAdapter { get; private set; }

        public HartHardwareInformation HardwareInformation { get; private set; }

        public InstanceDataBase InstanceData { get; private set; }

        public DeviceDataBase DeviceData { get; private set; }

        public ReportingBase Reporting { get; private set; }

        public NetworkDataBase NetworkData { get; private set; }

        public ProcessDataBase ProcessData { get; private set; }

        public PortsBase Ports { get; private set; }

        public CommandFunctionBase CommandFunction { get; private set; }

        public FunctionInfo FunctionInfo { get; private set; }

        public SupportedAuditTrail SupportedAuditTrail { get; private set; }

        /// <summary>Function ids whose UI changes go to the audit trail, and whether each holds online data.</summary>
        public IList<KeyValuePair<int, bool>> SupportedAuditTrailFunctions
        {
            get { return _auditTrailFunctions; }
        }

        /// <summary>The frame's start: every part created, each finding what it uses, then the function info.</summary>
        internal void Initialize()
        {
            CreateResources();
            CreateOfflineDataset();
            CreateOnlineDataset();
            CreateIOConfigObjects();
            CreateCommunicationObjects();
            CreateUiAdapter();
            CreateDtmMessagingConnector();
            CreateParameterExposureObjects();
            CreatePorts();
            CreateCommandFunctions();
            InitializeFunctionInfo();
            CustomInitialize();
        }

        /// <summary>Makes the function info again, as after going online or offline and opening or closing a UI function.</summary>
        public void UpdateFunctionInfo()
        {
            _auditTrailFunctions.Clear();
            InitializeFunctionInfo();
        }

        /// <summary>The bus-mapping model registered for a protocol.</summary>
        public BusMappingModelBase GetBusMappingModel(Guid protocolId)
        {
            return _busMappingModels[protocolId];
        }

        /// <summary>Stores the offline dataset's values in the frame's store.</summary>
        public void SaveOfflineDatasetWithTransaction()
        {
            var values = new Dictionary<string, object>();
            foreach (var parameter in OfflineDataset.ParameterAccess.AllParameters)
            {
                values[parameter.Id] = parameter.GetProperty((ushort)ParameterPropertyIds.ValueId);
            }

            DtmComponent.Frame.SaveDataset(values);
        }

        protected abstract void CreateCommunicationObjects();

        protected abstract void CreateOfflineDataset();

        protected abstract void CreateOnlineDataset();

        protected abstract void CreateResources();

        protected abstract void CreateUiAdapter();

        protected abstract void CreateDtmMessagingConnector();

        protected abstract void CreateParameterExposureObjects();

        protected abstract void CreateIOConfigObjects();

        protected abstract void CreatePorts();

        protected abstract void CreateCommandFunctions();

        protected abstract void InitializeFunctionInfo();

        protected abstract void CustomInitialize();

        protected void SetCommunicationProvider(CommunicationProviderBase communicationProvider)
        {
            CommunicationProvider = communicationProvider;
        }

        protected void AddBusMappingModel(Guid protocolId, BusMappingModelBase busMappingModel)
        {
            _busMappingModels[protocolId] = busMappingModel;
        }

        protected void SetOnlineOperations(OnlineOperationBase onlineOperations)
        {
            OnlineOperations = onlineOperations;
        }

        protected void SetOfflineDataset(OfflineParameterModel offlineDataset)
        {
            OfflineDataset = offlineDataset;
        }

        protected void SetOnlineDataset(OnlineParameterModel onlineDataset)
        {
            OnlineDataset = onlineDataset;
        }

        protected void AddResourceTranslator(IResourceTranslator translator)
        {
            ResourceProvider.AddResourceTranslator(translator);
        }

        protected void SetUserInterfaceAdapter(UserInterfaceConnectorBase userInterfaceAdapter)
        {
            UserInterfaceAdapter = userInterfaceAdapter;
        }

        protected void SetHardwareInformation(HartHardwareInformation hardwareInformation)
        {
            HardwareInformation = hardwareInformation;
        }

        protected void SetInstanceData(InstanceDataBase instanceData)
        {
            InstanceData = instanceData;
        }

        protected void SetDeviceData(DeviceDataBase deviceData)
        {
            DeviceData = deviceData;
        }

        protected void SetReporting(ReportingBase reporting)
        {
            Reporting = reporting;
        }

        protected void SetNetworkData(NetworkDataBase networkData)
        {
            NetworkData = networkData;
        }

        protected void SetProcessData(ProcessDataBase processData)
        {
            ProcessData = processData;
        }

        protected void SetPorts(PortsBase ports)
        {
            Ports = ports;
        }

        protected void SetCommandFunction(CommandFunctionBase commandFunction)
        {
            CommandFunction = commandFunction;
        }

        protected void AddSupportedAuditTrailFunction(int functionId, bool containsOnlineData = false)
        {
            _auditTrailFunctions.Add(new KeyValuePair<int, bool>(functionId, containsOnlineData));
        }

        protected void SetFunctionInfo(FunctionInfo functionInfo)
        {
            FunctionInfo = functionInfo;
        }

        protected void SetSupportedAuditTrail(SupportedAuditTrail supportedAuditTrail)
        {
            SupportedAuditTrail = supportedAuditTrail;
        }
    }

    /// <summary>Base of the DTM's parts: the device model they belong to, and T/C tokens.</summary>
    public abstract class DeviceModelPart
    {
        protected DeviceModelPart(DeviceModelBase deviceModel)
        {
            DeviceModel = deviceModel;
        }

        protected DeviceModelBase DeviceModel { get; private set; }

        protected static TextToken T(string key)
        {
            return TextToken.T(key);
        }

        protected static TextToken C(string text)
        {
            return TextToken.C(text);
        }
    }
}
