// Stand-in for the FDT 2.0 common components' communication and network types (Fdt.Communication,
// Fdt.Communication.Hart, Fdt.Hart, Fdt.Dtm.Communication, Fdt.Dtm.Network, Fdt.Dtm.Network.Hart),
// written from the DTM's calls.
namespace Fdt.Communication
{
    using System;

    public abstract class ConnectRequest
    {
        protected ConnectRequest(Guid protocolId)
        {
            ProtocolId = protocolId;
        }

        public Guid ProtocolId { get; private set; }
    }

    public abstract class DisconnectRequest
    {
        protected DisconnectRequest(Guid communicationReference)
        {
            CommunicationReference = communicationReference;
        }

        public Guid CommunicationReference { get; private set; }
    }

    public abstract class TransactionRequest
    {
        public string Id { get; set; }
    }

    public abstract class TransactionResponse
    {
        public string Id { get; set; }
    }

    public class CommunicationError
    {
        public CommunicationError(string description)
        {
            Description = description;
        }

        public string Description { get; private set; }
    }

    /// <summary>The identity of each device that answered a hardware scan.</summary>
    public class DeviceScanInfo
    {
        public DeviceScanInfo()
        {
            Devices = new FdtList<Hart.HartScannedDevice>();
        }

        public FdtList<Hart.HartScannedDevice> Devices { get; private set; }
    }
}

namespace Fdt.Communication.Hart
{
    using System;
    using Fdt.Dtm.Network.Hart;

    public class HartLongAddress
    {
    }

    public class HartConnectRequest : ConnectRequest
    {
        public HartConnectRequest(Guid protocolId, string systemTag, HartDeviceAddress address) : base(protocolId)
        {
            SystemTag = systemTag;
            Address = address;
        }

        public string SystemTag { get; private set; }

        public HartDeviceAddress Address { get; private set; }
    }

    public class HartDisconnectRequest : DisconnectRequest
    {
        public HartDisconnectRequest(Guid communicationReference) : base(communicationReference)
        {
        }
    }

    public class HartTransactionRequest : TransactionRequest
    {
        public HartTransactionRequest(int commandNumber)
        {
            CommandNumber = commandNumber;
        }

        public int CommandNumber { get; private set; }

        public byte[] CommunicationData { get; set; }
    }

    public class HartStatus
    {
        /// <summary>The response code; 0 is success.</summary>
        public int? CommandStatus { get; set; }

        /// <summary>The communication error the device reported, if any.</summary>
        public int? CommunicationStatus { get; set; }
    }

    public class HartTransactionResponse : TransactionResponse
    {
        public HartTransactionResponse(int commandNumber)
        {
            CommandNumber = commandNumber;
            Status = new HartStatus();
        }

        public int CommandNumber { get; private set; }

        /// <summary>The response's data without the two status bytes.</summary>
        public byte[] CommunicationData { get; set; }

        public HartStatus Status { get; private set; }

        public CommunicationError ErrorInformation { get; set; }
    }

    /// <summary>A device that answered command 0 in a hardware scan.</summary>
    public class HartScannedDevice
    {
        public byte PollingAddress { get; set; }

        public byte ManufacturerId { get; set; }

        public byte DeviceType { get; set; }

        public byte DeviceRevision { get; set; }

        public uint DeviceId { get; set; }
    }
}

namespace Fdt.Hart
{
    using System;

    public static class HartBasicInfo
    {
        /// <summary>The HART protocol id (the one the DTM's Constants.HartBasicFskProtocolId holds).</summary>
        public static readonly Guid ProtocolId = new Guid("036d1498-387b-11d4-86e1-00e0987270b9");
    }
}

namespace Fdt.Dtm.Communication
{
    using System;
    using Fdt.Communication;

    /// <summary>The frame's communication channel, as a DTM uses it.</summary>
    public interface ICommunicationChannel
    {
        /// <summary>Opens a connection to the request's address and returns its reference.</summary>
        Guid Connect(ConnectRequest request);

        void Disconnect(DisconnectRequest request);

        FdtList<TransactionResponse> Transact(Guid communicationReference, FdtList<TransactionRequest> requests);
    }
}

namespace Fdt.Dtm.Network
{
    using System;

    public class DeviceAddress
    {
        public DeviceAddress(int index)
        {
            Index = index;
        }

        public int Index { get; private set; }
    }

    public class AddressInfo
    {
        public AddressInfo(Guid protocolId)
        {
            ProtocolId = protocolId;
        }

        public Guid ProtocolId { get; private set; }

        public FdtList<DeviceAddress> DeviceAddresses { get; set; }
    }

    public abstract class NetworkDataItem
    {
        protected NetworkDataItem(int index)
        {
            Index = index;
        }

        public int Index { get; private set; }
    }

    public abstract class NetworkData : NetworkDataItem
    {
        protected NetworkData(int index) : base(index)
        {
        }
    }

    public class NetworkData<T> : NetworkData
    {
        public NetworkData(int index, T protocolSpecificNetworkData) : base(index)
        {
            ProtocolSpecificNetworkData = protocolSpecificNetworkData;
        }

        public T ProtocolSpecificNetworkData { get; private set; }
    }

    public class NetworkDataInfo
    {
        public NetworkDataInfo(Guid protocolId, bool isWritable)
        {
            ProtocolId = protocolId;
            IsWritable = isWritable;
        }

        public Guid ProtocolId { get; private set; }

        public bool IsWritable { get; private set; }

        public FdtList<NetworkDataItem> NetworkDataItems { get; set; }
    }

    public class PhysicalLayer
    {
        public PhysicalLayer(Guid id, string name)
        {
            Id = id;
            Name = name;
        }

        public Guid Id { get; private set; }

        public string Name { get; private set; }
    }

    public class DataLinkLayer
    {
        public DataLinkLayer(Guid id, string name)
        {
            Id = id;
            Name = name;
        }

        public Guid Id { get; private set; }

        public string Name { get; private set; }
    }

    public class Port
    {
        public Port(string id, string label, string name, string type, bool isDefault, int index, FdtList<PhysicalLayer> physicalLayers, FdtList<DataLinkLayer> dataLinkLayers)
        {
            Id = id;
            Label = label;
            Name = name;
            Type = type;
            IsDefault = isDefault;
            Index = index;
            PhysicalLayers = physicalLayers;
            DataLinkLayers = dataLinkLayers;
        }

        public string Id { get; private set; }

        public string Label { get; private set; }

        public string Name { get; private set; }

        public string Type { get; private set; }

        public bool IsDefault { get; private set; }

        public int Index { get; private set; }

        public FdtList<PhysicalLayer> PhysicalLayers { get; private set; }

        public FdtList<DataLinkLayer> DataLinkLayers { get; private set; }
    }

    public class PortInfo
    {
        public PortInfo(FdtList<Port> ports)
        {
            Ports = ports;
        }

        public FdtList<Port> Ports { get; private set; }
    }
}

namespace Fdt.Dtm.Network.Hart
{
    using Fdt.Communication.Hart;
    using Fdt.Dtm.Network;

    public class HartDeviceAddress
    {
        public enum AddressingModeSelection
        {
            Polling
        }

        public HartDeviceAddress(byte pollingAddress, string tag, string longTag, AddressingModeSelection addressingMode, HartLongAddress longAddress)
        {
            PollingAddress = pollingAddress;
            Tag = tag;
            LongTag = longTag;
            AddressingMode = addressingMode;
            LongAddress = longAddress;
        }

        public byte PollingAddress { get; private set; }

        public string Tag { get; private set; }

        public string LongTag { get; private set; }

        public AddressingModeSelection AddressingMode { get; private set; }

        public HartLongAddress LongAddress { get; private set; }
    }

    public class DeviceAddress<T> : DeviceAddress
    {
        public DeviceAddress(int index, T protocolSpecificDeviceAddress) : base(index)
        {
            ProtocolSpecificDeviceAddress = protocolSpecificDeviceAddress;
        }

        public T ProtocolSpecificDeviceAddress { get; private set; }
    }

    public class HartNetworkData
    {
        public enum PollingAddressRangeSelection
        {
            /// <summary>Polling addresses 0 to 15.</summary>
            Short
        }

        public HartNetworkData(int hartRevision, PollingAddressRangeSelection pollingAddressRange)
        {
            HartRevision = hartRevision;
            PollingAddressRange = pollingAddressRange;
        }

        public int HartRevision { get; private set; }

        public PollingAddressRangeSelection PollingAddressRange { get; private set; }

        public int LastPollingAddress
        {
            get { return 15; }
        }
    }
}
