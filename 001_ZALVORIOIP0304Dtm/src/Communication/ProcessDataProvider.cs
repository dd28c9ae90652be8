/*
 * Declares the process data this device exposes: a single analog input signal for the HART primary
 * variable, registered under the HART basic protocol id.
 */
using System;
using System.Collections.Generic;
using Fdt;
using Fdt.Datatypes;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.IO;
using Fdt.Dtm.IO.Hart;
using Fdt.FdtLibraryExtension.TypeHelpers;
using Fdt.Hart;
using MmSoftware.DtmManager.Communication;
using MmSoftware.DtmManager.FdtIntegration;

namespace ZALVORIO.IP0304.Dtm.Communication
{
    /// <summary>
    /// Provides the DTM process data.
    /// </summary>
    public class ProcessDataProvider : ProcessDataBase
    {
        /// <summary>
        /// C'tor of the ProcessDataProvider
        /// </summary>
        public ProcessDataProvider( DeviceModelBase deviceModel ) : base( deviceModel, DtmOperationExecutionType.Blocking )
        {
        }

        /// <summary>
        /// Initializes the process data information for implemented protocols.
        /// Here is a HART example.
        /// </summary>
        protected override Dictionary<Guid, ProcessDataInfo> InitializeProcessDataInfo()
        {
            var processDataInfoCollection = new Dictionary<Guid, ProcessDataInfo>();

            // Device variable code 0 is bound to the PV assignment for this signal.
            var hartVariableData = new HartIOSignalInfo
            {
                DeviceVariableAssignment = HartIOSignalInfo.VariableAssignment.PV,
                DeviceVariableCode = 0,
            };

            // The signal is an unlocked, safety-flagged input of IEC REAL type. Id PV01 identifies
            // the item, and Label and Descriptor hold the same text.
            var ioSignalInfo = new IOSignalInfo<HartIOSignalInfo>
            {
                Id = "PV01",
                Name = "Primary Variable",
                Label = "Analog Primary variable",
                Descriptor = "Analog Primary variable",
                SignalType = SignalType.Input,
                IECDatatype = IECDatatype.REAL,
                IsLocked = false,
                IsSafety = true,
                ProtocolSpecificInfo = hartVariableData
            };

            var processDataInfo = new ProcessDataInfo
            {
                ProcessDataItems = new FdtList<ProcessDataItem>( ioSignalInfo )
            };
            // The dictionary is new, so Add cannot meet a duplicate key, and the result always
            // holds exactly one protocol entry.
            processDataInfoCollection.Add( HartBasicInfo.ProtocolId, processDataInfo );

            return processDataInfoCollection;
        }

        
    }
}
