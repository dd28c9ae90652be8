/*
 * Creates the HART connect and disconnect requests for this device, and checks over an open
 * connection that the connected device is the expected type. The check result, or any error, is
 * reported through the operation.
 */
using System;
using System.Linq;
using Fdt.Communication;
using Fdt.Communication.Hart;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Fdt.Dtm.Network.Hart;
using Fdt.FdtLibraryExtension.TypeHelpers;
using MmSoftware.DtmManager.Communication;
using MmSoftware.DtmManager.FdtIntegration;

namespace ZALVORIO.IP0304.Dtm.Communication
{
    /// <summary>
    /// Provider for DTM specific connection.
    /// </summary>
    internal class CommunicationProvider : CommunicationProviderBase
    {
        public CommunicationProvider( DeviceModelBase deviceModel ) : base(deviceModel)
        {
        }

        protected override ConnectRequest CreateConnectRequest()
        {
            var networkData = DeviceModel.NetworkData;
            var activeProtocols = networkData.ActiveProtocols;
            // Only the first active protocol and its first address are used. A null or empty list
            // at either level falls through to the exception below.
            if (activeProtocols != null && activeProtocols.Count > 0)
            {
                Guid protocolId = activeProtocols[0].ProtocolId;
                var addressInfo = networkData.GetAddressInfo(protocolId);
                if (addressInfo != null && addressInfo.DeviceAddresses != null && addressInfo.DeviceAddresses.Count > 0)
                {
                    // The cast assumes a HART address, so any other address type throws
                    // InvalidCastException instead.
                    HartDeviceAddress hartAddress = ((DeviceAddress<HartDeviceAddress>) addressInfo.DeviceAddresses[0])
                        .ProtocolSpecificDeviceAddress;
                    return new HartConnectRequest(protocolId, DeviceModel.DtmComponent.RuntimeInformation.DtmSystemTag,
                        hartAddress);
                }
            }
            throw new Fdt.FdtOperationFailedException("Invalid device address.");
        }

        protected override DisconnectRequest CreateDisconnectRequest(Guid communicationReference)
        {
            return new HartDisconnectRequest(communicationReference);
        }

        protected override void CheckDeviceType(ManualDtmOperation<DeviceTypeCheckResult> operation, Guid communicationReference)
        {
            try
            {
                var transactions = new Fdt.FdtList<TransactionRequest>();
                transactions.Add(new HartTransactionRequest(0));

                // Ending right after beginning blocks until the transaction finishes. An empty
                // result makes First() throw, and a non-HART response leaves responseData null so
                // the length check throws; both end in the catch.
                var asyncResult = BeginCommunicationRequest(transactions, communicationReference, null, null, null);
                var result = EndCommunicationRequest(asyncResult);
                var response = result.First() as HartTransactionResponse;
                var responseData = response != null ? response.CommunicationData : null;

                // Mismatch is the default. For example, a 22-byte response whose bytes 1 and 2
                // equal the constants gives Ok, while a 20-byte response is a mismatch whatever
                // its bytes.
                DeviceTypeCheckResult checkResult = DeviceTypeCheckResult.DeviceIdentityMissmatch;
                
                //command 0 response contains device manufacturer/type and revision id needed for this check
                if(responseData.Length == 22 && responseData[1] == Shared.Constants.HmID && responseData[2] == Shared.Constants.DeviceTypeCode)
                {
                    checkResult = DeviceTypeCheckResult.Ok;
                }

                operation.SetResult(checkResult);
            }
            catch (Exception e)
            {
                operation.SetException(e);
            }
        }
    }
}
