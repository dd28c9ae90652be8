/*
 * Supplies the default HART network settings for the device: one polling address under the FSK
 * protocol id, and one HART network data item under the HART basic protocol id. Each Initialize
 * method builds a fresh dictionary with a single entry.
 */
using System;
using System.Collections.Generic;
using Fdt;
using Fdt.Dtm.Network;
using Fdt.Dtm.Network.Hart;
using Fdt.Hart;
using MmSoftware.DtmManager.Communication;
using MmSoftware.DtmManager.FdtIntegration;

namespace ZALVORIO.IP0304.Dtm.Communication
{
    internal class NetworkDataProvider : NetworkDataBase
    {
        public NetworkDataProvider(DeviceModelBase deviceModel) : base(deviceModel)
        {
        }

        protected override Dictionary<Guid, AddressInfo> InitializeAddressInfo()
        {
            var addressInfoCollection = new Dictionary<Guid, AddressInfo>();

            // Defaults are polling address 0, placeholder short and long tags, and an empty long
            // address.
            HartDeviceAddress hartDeviceAddress = new HartDeviceAddress(0, "STag", "Long Tag",
                HartDeviceAddress.AddressingModeSelection.Polling, new Fdt.Communication.Hart.HartLongAddress());
            AddressInfo addressInfo = new AddressInfo( Shared.Constants.HartBasicFskProtocolId )
            {
                DeviceAddresses = new FdtList<DeviceAddress>(new DeviceAddress<HartDeviceAddress>( 0, hartDeviceAddress ))
            };
            addressInfoCollection.Add( addressInfo.ProtocolId, addressInfo );

            return addressInfoCollection;
        }

        protected override Dictionary<Guid, NetworkDataInfo> InitializeNetworkDataInfo()
        {
            // Network data is set to the Hart6 constant with the short polling address range.
            var hartNetworkData = new HartNetworkData(Shared.Constants.Hart6, HartNetworkData.PollingAddressRangeSelection.Short);

            NetworkData<HartNetworkData> networkData = new NetworkData<HartNetworkData>( 0, hartNetworkData );
            var networkDataInfo = new NetworkDataInfo(HartBasicInfo.ProtocolId, false)
            {
                NetworkDataItems = new FdtList<NetworkDataItem>(networkData)
            };

            return new Dictionary<Guid, NetworkDataInfo> { { networkDataInfo.ProtocolId, networkDataInfo } };
        }

        /// <summary>
        /// Every network data item maps to the HART basic protocol id; the argument is not
        /// inspected.
        /// </summary>
        protected override Guid GetNetworkDataProtocolId(NetworkData networkData)
        {
            return HartBasicInfo.ProtocolId;
        }
    }
}
