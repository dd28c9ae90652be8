/*
 * Supplies the device-model components for a HART device. Each protected override builds one
 * component, passing this model to its constructor, and hands it to DeviceModelBase through the
 * matching setter. The datasets are filled by SetupParameters before they are registered, so the
 * base only receives a populated parameter set. InitializeFunctionInfo publishes an offline and an
 * online parameter editor. Their enabled state and the default choice come from the communication
 * provider and UI adapter that this class creates, so those must already exist when it runs.
 */
namespace ZALVORIO.IP0304.Dtm
{
	using System;

	using Fdt;
	using Fdt.Dtm.CommonComponent.Contract;
	using Fdt.Dtm.CommonComponent.Contract.Configuration;
	using Fdt.Dtm.Communication;
	using Fdt.Dtm.Configuration;
	using Fdt.Dtm.DataAccess;
	using Fdt.Dtm.Functions;
	using Fdt.Dtm.IO;
	using Fdt.Dtm.Network;
	using Fdt.Exceptions.DtmOperations;
	using Fdt.Hart;

	using MmSoftware.DtmManager.Communication.BusMapping;
	using MmSoftware.DtmManager.FdtIntegration;
	using MmSoftware.DtmManager.Globalization;
	using MmSoftware.DtmManager.Parameter;
	using MmSoftware.DtmManager.Parameter.Types;
	using MmSoftware.DtmManager.Parameter.Types.StandardParameters.FixedCharacterStrings;
	using MmSoftware.DtmManager.Parameter.Types.StandardParameters.Floats;
	using MmSoftware.DtmManager.Parameter.Types.StandardParameters.Unsigneds;

using ZALVORIO.IP0304.Dtm.Communication;
	using ZALVORIO.IP0304.Dtm.Ports;
	using ZALVORIO.IP0304.Dtm.Functions;
	using ZALVORIO.IP0304.Dtm.Resources;
	using ZALVORIO.IP0304.Dtm.ParameterExposure;
	


	[DtmDeviceModel()]
	public class DeviceModel : DeviceModelBase
	{
		/// <summary>
		/// Function ids come from Shared.Constants. Each id is used both for its UI function entry
		/// and for its audit-trail registration, so the two stay linked.
		/// </summary>
		private const int OfflineFunctionId = Shared.Constants.OfflineParameterUiFunctionId;
		private const int OnlineFunctionId = Shared.Constants.OnlineParameterUiFunctionId;

		protected override void CreateCommunicationObjects()
		{
			CommunicationProvider communicationProvider = new CommunicationProvider(this);
			this.SetCommunicationProvider(communicationProvider);

			// The bus mapping is set up before it is registered, and it is stored under the HART
			// protocol id so lookups by that protocol find it.
			BusMappingModel hartBusMapping = new BusMappingModel();
			hartBusMapping.SetupBusMapping();
			this.AddBusMappingModel(HartBasicInfo.ProtocolId, hartBusMapping);


			OnlineOperation onlineOperations = new OnlineOperation(this);
			this.SetOnlineOperations(onlineOperations);
		}

		protected override void CreateOfflineDataset()
		{
			// SetupParameters runs before SetOfflineDataset, so the dataset is registered with all
			// parameters, rules and defaults in place.
			OfflineDataset offlineDataset = new OfflineDataset(this);
			offlineDataset.SetupParameters();
			this.SetOfflineDataset(offlineDataset);
		}

		protected override void CreateOnlineDataset()
		{
			// Same order as the offline dataset: populate first, then register.
			OnlineDataset onlineDataset = new OnlineDataset(this);
			onlineDataset.SetupParameters();
			this.SetOnlineDataset(onlineDataset);
		}

		protected override void CreateResources()
		{
			ResXResourceTranslator resourceTranslator =
				new ResXResourceTranslator(string.Empty, typeof(Resources.TextResources));
			this.AddResourceTranslator(resourceTranslator);
		}

		protected override void CreateUiAdapter()
		{
			UserInterfaceConnector userInterfaceConnector = new UserInterfaceConnector(this);
			this.SetUserInterfaceAdapter(userInterfaceConnector);
		}

		protected override void CreateDtmMessagingConnector()
		{
		}

		protected override void CreateParameterExposureObjects()
		{
			HardwareInformation hardwareInformation = new HardwareInformation(this);
			this.SetHardwareInformation(hardwareInformation);

			InstanceData instanceData = new InstanceData(this);
			this.SetInstanceData(instanceData);

			DeviceData deviceData = new DeviceData(this);
			this.SetDeviceData(deviceData);

			Reporting reporting = new Reporting(this);
			this.SetReporting(reporting);
		}

		protected override void CreateIOConfigObjects()
		{
			NetworkDataProvider networkData = new NetworkDataProvider(this);
			this.SetNetworkData(networkData);

			ProcessDataProvider processData = new ProcessDataProvider(this);
			this.SetProcessData(processData);

		}

		protected override void CreatePorts()
		{
			PortsProvider ports = new PortsProvider(this);
			this.SetPorts(ports);
		}

		protected override void CreateCommandFunctions()
		{
			CommandFunctionProvider commandFunctionProvider = new CommandFunctionProvider(this);
			this.SetCommandFunction(commandFunctionProvider);
		}

		/// <summary>
		/// Builds the two editor entries. The offline editor is enabled until HasUiFunctionExecuted
		/// reports that it ran. The online editor also needs the DTM to be online. Example: online
		/// with neither editor run yet gives both entries enabled and the online editor as default;
		/// offline gives the online entry disabled and the offline editor as default.
		/// </summary>
		protected override void InitializeFunctionInfo()
		{
			FunctionInfo functionInfo = new FunctionInfo();
			functionInfo.FunctionItems = new FdtList<FunctionItem>();

			bool isFunctionEnabled = this.GetOfflineUiFunctionState(OfflineFunctionId);
			UiFunction offlineUiFunction = new UiFunction(OfflineFunctionId, "Offline Parameters", isFunctionEnabled)
			{
				Descriptor = "Editor for offline parameters.",
				ApplicationId = Fdt.ApplicationId.OfflineParameterization
			};

			isFunctionEnabled = this.GetOnlineUiFunctionState(OnlineFunctionId);
			UiFunction onlineUiFunction = new UiFunction(OnlineFunctionId, "Online Parameters", isFunctionEnabled)
			{
				Descriptor = "Editor for online parameters.",
				ApplicationId = Fdt.ApplicationId.OnlineParameterization
			};

			functionInfo.FunctionItems.Add(offlineUiFunction);
			functionInfo.FunctionItems.Add(onlineUiFunction);

			this.AddSupportedAuditTrailFunction(OfflineFunctionId);
			this.AddSupportedAuditTrailFunction(OnlineFunctionId, true);

			// The default follows only the connection state, not the enabled flags. When online,
			// the online editor is the default even if it has already executed and is disabled.
			functionInfo.DefaultFunctionId = (this.CommunicationProvider.IsDtmOnline())
				? onlineUiFunction.FunctionId
				: offlineUiFunction.FunctionId;

			this.SetFunctionInfo(functionInfo);
		}

		protected override void CustomInitialize()
		{
			this.SetSupportedAuditTrail(SupportedAuditTrail.UiCompleted);
		}

		/// <summary>
		/// The offline editor state depends only on whether it has already run, not on
		/// connectivity.
		/// </summary>
		private bool GetOfflineUiFunctionState(int functionId)
		{
			return !this.UserInterfaceAdapter.HasUiFunctionExecuted(functionId);
		}

		/// <summary>
		/// The online check comes first, so HasUiFunctionExecuted is not consulted while the DTM is
		/// offline; either condition alone disables the entry.
		/// </summary>
		private bool GetOnlineUiFunctionState(int functionId)
		{
			if (!this.CommunicationProvider.IsDtmOnline())
			{
				return false;
			}

			if (this.UserInterfaceAdapter.HasUiFunctionExecuted(functionId))
			{
				return false;
			}

			return true;
		}

	}
}
