// Plain stand-in for the frame's HART communication channel: connects to a device stand-in by its
// polling address and passes transactions to it. Not a HART master; no timing, no frames.
namespace Fdt.Frame
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Fdt.Communication;
    using Fdt.Communication.Hart;
    using Fdt.Dtm.Communication;

    public class HartChannel : ICommunicationChannel
    {
        private readonly List<HartDevice> _devices;
        private readonly Dictionary<Guid, byte> _connections = new Dictionary<Guid, byte>();

        public HartChannel(params HartDevice[] devices)
        {
            _devices = devices.ToList();
        }

        public Guid Connect(ConnectRequest request)
        {
            Guid reference = Guid.NewGuid();
            _connections[reference] = ((HartConnectRequest)request).Address.PollingAddress;
            return reference;
        }

        public void Disconnect(DisconnectRequest request)
        {
            _connections.Remove(request.CommunicationReference);
        }

        /// <summary>Each request to the device at the connection's address; no device gives a communication error.</summary>
        public FdtList<TransactionResponse> Transact(Guid communicationReference, FdtList<TransactionRequest> requests)
        {
            byte address = _connections[communicationReference];
            HartDevice device = _devices.FirstOrDefault(d => d.PollingAddress == address);
            var responses = new FdtList<TransactionResponse>();
            foreach (HartTransactionRequest request in requests)
            {
                HartTransactionResponse response = device != null
                    ? device.Answer(request)
                    : new HartTransactionResponse(request.CommandNumber) { ErrorInformation = new CommunicationError("No response") };
                response.Id = request.Id;
                responses.Add(response);
            }

            return responses;
        }
    }
}
