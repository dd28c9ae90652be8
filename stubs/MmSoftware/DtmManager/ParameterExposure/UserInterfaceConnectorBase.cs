// Stand-in for the DTM framework's link between the DTM and its UI functions
// (MmSoftware.DtmManager.ParameterExposure): the messages of the pages and the handlers that serve
// them, written from the DTM's and the GUI's calls.
namespace MmSoftware.DtmManager.ParameterExposure
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Fdt;
    using Fdt.Dtm;
    using Fdt.Dtm.UserInterface.Message;
    using MmSoftware.DtmManager.Communication;
    using MmSoftware.DtmManager.DtmUiMessages;
    using MmSoftware.DtmManager.FdtIntegration;
    using MmSoftware.DtmManager.Parameter;
    using MmSoftware.DtmManager.Parameter.Interfaces.Base;
    using MmSoftware.DtmManager.Parameter.Types;

    /// <summary>Where a page's values come from.</summary>
    public enum DataSource
    {
        /// <summary>The dataset as it is.</summary>
        DtmObjectModel,

        /// <summary>The online value if valid, else read from the device.</summary>
        CacheOrDevice,

        /// <summary>Read from the device.</summary>
        Device
    }

    public class ReadParametersRequest : DtmRequestMessage
    {
        public ReadParametersRequest(IList<string> parameterIds, DataSource dataSource, CultureInfo culture)
        {
            ParameterIds = parameterIds;
            DataSource = dataSource;
            Culture = culture;
        }

        public IList<string> ParameterIds { get; private set; }

        public DataSource DataSource { get; private set; }

        public CultureInfo Culture { get; private set; }
    }

    public class WriteParametersRequest : DtmRequestMessage
    {
        public WriteParametersRequest(IDictionary<string, object> values, CultureInfo culture)
        {
            Values = values;
            Culture = culture;
        }

        public IDictionary<string, object> Values { get; private set; }

        public CultureInfo Culture { get; private set; }
    }

    /// <summary>A parameter as a page shows it.</summary>
    public class ParameterValueInfo
    {
        public string Id { get; set; }

        public object Value { get; set; }

        public string Label { get; set; }

        public string Unit { get; set; }

        /// <summary>Value and caption of each entry of an enumeration; null for other parameters.</summary>
        public IList<KeyValuePair<int, string>> Entries { get; set; }

        public bool IsValid { get; set; }

        public bool IsEditable { get; set; }

        public bool IsRefreshing { get; set; }
    }

    public class ParametersResponse : DtmResponseMessage
    {
        public ParametersResponse(IList<ParameterValueInfo> parameters)
        {
            Parameters = parameters;
        }

        public IList<ParameterValueInfo> Parameters { get; private set; }
    }

    /// <summary>Serves the requests of one open UI function: reads and writes of its pages' parameters.</summary>
    public abstract class UiMessageHandlerBase : DeviceModelPart
    {
        protected UiMessageHandlerBase(DeviceModelBase deviceModel) : base(deviceModel)
        {
        }

        protected abstract ParameterModelCore Dataset { get; }

        /// <summary>Brings the dataset's values of the ids up to date from the data source.</summary>
        protected abstract void Fetch(IList<string> parameterIds, DataSource dataSource);

        /// <summary>Takes the edited values where this UI keeps them.</summary>
        protected abstract void Store(IDictionary<string, object> values);

        protected virtual DtmResponseMessage ProcessRequest(DtmRequestMessage request, ProgressCallback<FdtList<DtmResponseMessage>> progressCallback)
        {
            var read = request as ReadParametersRequest;
            if (read != null)
            {
                Fetch(read.ParameterIds, read.DataSource);
                return Answer(read.ParameterIds, read.Culture);
            }

            var write = (WriteParametersRequest)request;
            Store(write.Values);
            return Answer(write.Values.Keys.ToList(), write.Culture);
        }

        internal DtmResponseMessage Process(DtmRequestMessage request)
        {
            return ProcessRequest(request, null);
        }

        private ParametersResponse Answer(IEnumerable<string> parameterIds, CultureInfo culture)
        {
            var infos = new List<ParameterValueInfo>();
            foreach (var parameter in parameterIds.Select(id => Dataset.ParameterAccess.GetParameter(id)).OfType<ParameterBase>())
            {
                var enumeration = parameter as EnumerationParameter;
                infos.Add(new ParameterValueInfo
                {
                    Id = parameter.Id,
                    Value = parameter.GetValue(),
                    Label = DeviceModel.ResourceProvider.TranslateToken(parameter.Label, culture),
                    Unit = DeviceModel.ResourceProvider.TranslateToken(parameter.Unit, culture),
                    Entries = enumeration == null ? null : enumeration.Entries
                        .Select(e => new KeyValuePair<int, string>(e.Value, DeviceModel.ResourceProvider.TranslateToken(e.Caption, culture))).ToList(),
                    IsValid = parameter.IsValid,
                    IsEditable = parameter.IsEditable,
                    IsRefreshing = parameter.IsDynamic
                });
            }

            return new ParametersResponse(infos);
        }
    }

    /// <summary>Serves the pages of an offline UI function from the offline dataset.</summary>
    public abstract class OfflineUiMessageHandlerBase : UiMessageHandlerBase
    {
        protected OfflineUiMessageHandlerBase(DeviceModelBase deviceModel) : base(deviceModel)
        {
        }

        protected override ParameterModelCore Dataset
        {
            get { return DeviceModel.OfflineDataset; }
        }

        protected override void Fetch(IList<string> parameterIds, DataSource dataSource)
        {
        }

        protected override void Store(IDictionary<string, object> values)
        {
            foreach (var value in values)
            {
                ((IValueProperties)Dataset.ParameterAccess.GetParameter(value.Key)).SetValue(value.Value);
            }
        }
    }

    /// <summary>Serves the pages of an online UI function from the online dataset and the device.</summary>
    public abstract class OnlineUiMessageHandlerBase : UiMessageHandlerBase
    {
        protected OnlineUiMessageHandlerBase(DeviceModelBase deviceModel) : base(deviceModel)
        {
        }

        protected override ParameterModelCore Dataset
        {
            get { return DeviceModel.OnlineDataset; }
        }

        protected override void Fetch(IList<string> parameterIds, DataSource dataSource)
        {
            List<string> reads = parameterIds
                .Where(id => dataSource == DataSource.Device || (dataSource == DataSource.CacheOrDevice && !((IBaseProperties)Dataset.ParameterAccess.GetParameter(id)).IsValid))
                .ToList();
            if (reads.Count > 0)
            {
                CommunicationJob.Transfer(DeviceModel, reads, new Dictionary<string, object>());
            }
        }

        protected override void Store(IDictionary<string, object> values)
        {
            CommunicationJob.Transfer(DeviceModel, new List<string>(), values);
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
            return new List<Type> { typeof(OfflineDataUpdateMessage), typeof(ReadParametersRequest), typeof(WriteParametersRequest), typeof(ParametersResponse) };
        }

        protected abstract UiMessageHandlerBase CreateMessageHandler(int functionId);

        public bool HasUiFunctionExecuted(int functionId)
        {
            return _openFunctions.ContainsKey(functionId);
        }

        /// <summary>The frame opened a UI function: its requests go to the handler returned, the DTM's events to eventSink.</summary>
        public Func<DtmRequestMessage, DtmResponseMessage> OpenUiFunction(int functionId, Action<FdtList<DtmEventMessage>> eventSink)
        {
            UiMessageHandlerBase handler = CreateMessageHandler(functionId);
            _openFunctions[functionId] = eventSink;
            DeviceModel.DtmComponent.Functions.Open(eventSink);
            DeviceModel.UpdateFunctionInfo();
            return handler.Process;
        }

        public void CloseUiFunction(int functionId)
        {
            DeviceModel.DtmComponent.Functions.Close(_openFunctions[functionId]);
            _openFunctions.Remove(functionId);
            DeviceModel.UpdateFunctionInfo();
        }
    }
}
