/*
 * Turns parameter read and write requests into HART command transactions, then maps the device
 * responses back onto parameters in the working copy. A job runs in one or two rounds. If a write
 * command also carries insecure parameters that are not being written themselves, the first round
 * only reads those (a preread). Their responses then decide whether a second round with the real
 * writes and reads is needed. The flags _prereadRequestsChecked, _processingPrereadRequests and
 * _needMoreTransactions, along with _writeAndPrereadMapping and _parametersCanNotBeWritten, carry
 * the state between CreateTransactionRequests and MapTransactionResponses, so the two must be
 * called alternately. Request payloads are built bit by bit from working-copy values, and response
 * fields are cut out bit by bit and converted by format.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Fdt;
using Fdt.Communication;
using Fdt.Communication.Hart;
using MmSoftware.DtmManager.Communication.BusMapping;
using MmSoftware.DtmManager.Communication.Hart;
using MmSoftware.DtmManager.Communication.BusMapping.Exceptions;
using MmSoftware.DtmManager.Parameter;
using MmSoftware.DtmManager.Parameter.Types;
using MmSoftware.DtmManager.Utils;

namespace MmSoftware.DtmManager.Communication.Hart
{
    /// <summary>
    ///     Class HartBusMappingJob.
    /// </summary>
    public class HartBusMappingJobMod : BusMappingJobBase
    {
        /// <summary>
        /// Property ids used to read and set a parameter's insecure flag and its error text.
        /// </summary>
        private const ushort SecurityInsecurePropertyId = (ushort)ParameterPropertyIds.InsecureId;
        private const ushort SecurityErrorInformationPropertyId = (ushort)ParameterPropertyIds.ErrorInformationId;

        private readonly IEnumerable<HartCommand> _hartCommands;
        private readonly HartErrorCodeList _errorResponseCodes;
        /// <summary>
        /// Maps a written parameter id to the insecure parameter ids that must be preread before
        /// its write command can be built. Rebuilt by GetPrereadParameters.
        /// </summary>
        private readonly Dictionary<string, IEnumerable<string>> _writeAndPrereadMapping;
        /// <summary>
        /// Ids of written parameters whose preread failed. They are skipped in the final round and
        /// their response items are not mapped. Entries are only ever added here, never removed.
        /// </summary>
        private readonly List<string> _parametersCanNotBeWritten;
        /// <summary>
        /// Starts true so the first CreateTransactionRequests call is allowed. Set to false once
        /// the final round is built, or after the preread round if nothing is left to send.
        /// </summary>
        private bool _needMoreTransactions;
        /// <summary>
        /// True only while the responses being mapped belong to the preread round. It changes how
        /// MapToParameters and UpdateInfluencedParameterState treat written and preread parameters.
        /// </summary>
        private bool _processingPrereadRequests;
        /// <summary>
        /// Makes the preread check run at most once per job.
        /// </summary>
        private bool _prereadRequestsChecked;
        private int _percentTransactionsCreation;

        internal HartBusMappingJobMod(BusMappingJobBasicInitData basicInitData, IEnumerable<HartCommand> hartCommands,HartErrorCodeList errorResponseCodes)
            : base(basicInitData)
        {
            if (hartCommands == null)
            {
                throw new ArgumentNullException("hartCommands");
            }

            if (errorResponseCodes == null)
            {
                throw new ArgumentNullException("errorResponseCodes");
            }

            // The job starts in "needs a first round" state with no preread decided yet.
            _needMoreTransactions = true;
            _processingPrereadRequests = false;
            _prereadRequestsChecked = false;
            _hartCommands = hartCommands;
            _errorResponseCodes = errorResponseCodes;
            _writeAndPrereadMapping = new Dictionary<string, IEnumerable<string>>();
            _parametersCanNotBeWritten = new List<string>();
        }

        /// <summary>
        ///     Returns true if more transactions are needed.
        /// </summary>
        public override bool NeedMoreTransactions
        {
            get { return _needMoreTransactions; }
        }

        /// <summary>
        ///     Returns the percentage of transactions created compared to all transactions. (including mapping process of fisrt
        ///     round)
        /// </summary>
        public override int PercentTransactionsCreation
        {
            get { return _percentTransactionsCreation; }
        }

        /// <summary>
        ///     Creates the TransactionRequests.
        /// </summary>
        /// <returns>The created TransactionRequests.</returns>
        /// <exception cref="MmSoftware.DtmManager.Communication.BusMapping.Exceptions.TransactionRequestCreationException">
        ///     Throws when creation of Transactionrequests
        ///     fails.
        /// </exception>
        protected override FdtList<TransactionRequest> CreateTransactionRequests()
        {
            try
            {
                // A call after the final round was built fails here. The catch below logs it and
                // rethrows it unchanged.
                if (!_needMoreTransactions)
                {
                    throw new BusMappingException("No more transactions are needed.");
                }

                IEnumerable<HartCommand> hartCommands;
                // The first call decides whether a preread round is needed. Any later call goes
                // straight to the final round.
                if (_prereadRequestsChecked == false)
                {
                    _prereadRequestsChecked = true;
                    // Parameter ids can repeat across different write commands.
                    // GetSuitableReadCommands then removes duplicate commands by command number.
                    List<string> parametersToRead = GetPrereadParameters(WriteRequests);
                    if (parametersToRead.Count > 0)
                    {
                        _processingPrereadRequests = true;
                        hartCommands = GetSuitableReadCommands(parametersToRead);
                        // The preread round sends only read commands. _needMoreTransactions stays
                        // true so the caller comes back after the responses are mapped.
                        FdtList<TransactionRequest> transactionRequestsEx = CreateTransactionRequests(hartCommands, WorkingCopy);
                        // Half the work is counted as done after the preread round.
                        _percentTransactionsCreation = 50;
                        return transactionRequestsEx;
                    }
                }

                // Cleared before the final commands are built, so the flag is already false even
                // if building throws below.
                _needMoreTransactions = false;
                _processingPrereadRequests = false;
                // The working copy now holds the preread values, which AssemblyCommandData puts
                // into the write payloads.
                hartCommands = GetSuitableCommands(ReadRequests, WriteRequests);
                FdtList<TransactionRequest> transactionRequests = CreateTransactionRequests(hartCommands, WorkingCopy);
                _percentTransactionsCreation = 100;
                return transactionRequests;
            }
            catch (BusMappingException busMappingEx)
            {
                BusMappingLogger.LogError(busMappingEx);
                throw;
            }
            catch (Exception ex)
            {
                BusMappingLogger.LogError(ex);
                throw new TransactionRequestCreationException("Failed to create HART TransactionRequests.", ex);
            }
        }

        /// <summary>
        ///     Maps the TransactionResponses.
        /// </summary>
        /// <param name="results">TransactionResponses to map.</param>
        /// <param name="requests">Corresponding TransactionRequests.</param>
        /// <exception cref="MmSoftware.DtmManager.Communication.BusMapping.Exceptions.TransactionResponseMappingException">
        ///     Throws when
        ///     mapping of parameters fails.
        /// </exception>
        protected override void MapTransactionResponses(FdtList<TransactionResponse> results, FdtList<TransactionRequest> requests)
        {
            try
            {
                // These null checks are inside the try, so the ArgumentNullException reaches the
                // caller wrapped in a TransactionResponseMappingException.
                if (results == null)
                {
                    throw new ArgumentNullException("results");
                }

                if (requests == null)
                {
                    throw new ArgumentNullException("requests");
                }

                // Each response is mapped on its own. Responses that are not HART, or that match
                // no known command number, are ignored in MapTransactionResponse.
                foreach (TransactionResponse response in results)
                {
                    MapTransactionResponse(response);
                }

                // Only after the preread round is the flag recomputed, from the writes that
                // failures have blocked. After the final round it is already false.
                if (_processingPrereadRequests)
                {
                    _needMoreTransactions = IsMoreTransactionNeeded();
                }
            }
            catch (BusMappingException busMappingEx)
            {
                BusMappingLogger.LogError(busMappingEx);
                throw;
            }
            catch (Exception ex)
            {
                BusMappingLogger.LogError(ex);
                throw new TransactionResponseMappingException("Failed to analyze HART TransactionResponses.", ex);
            }
        }

        /// <summary>
        /// Builds the preread list and _writeAndPrereadMapping together. Example: writing A uses a
        /// command whose request data holds A and B, B is insecure, and B is not written in this
        /// job. Then A maps to [B] and B is returned for reading. If D's write command also holds
        /// B, B is returned twice.
        /// </summary>
        private List<String> GetPrereadParameters(ReadOnlyCollection<ParameterWriteRequest> parameterWriteRequests)
        {
            var list = new List<String>();
            // The mapping is rebuilt from scratch for the current write requests.
            _writeAndPrereadMapping.Clear();

            foreach (ParameterWriteRequest writeRequest in parameterWriteRequests)
            {
                HartCommand writeCommand = FindSuitableWriteCommand(writeRequest.ParameterId);
                if (writeCommand == null)
                {
                    // A write with no matching write command gets no preread. It is marked
                    // insecure now and fails again when the final round is built.
                    SetParameterToInsecure(writeRequest.ParameterId, "Missing corresponding parameter mapping");
                    continue;
                }

                var prereadItems = new List<String>();
                foreach (HartCommandData commandData in writeCommand.RequestData)
                {
                    var parameterCommandData = commandData as HartParameterCommandData;
                    if (parameterCommandData == null)
                    {
                        continue;
                    }

                    // Only parameters whose insecure flag is set need a fresh value from the
                    // device.
                    if (IsInsecureParameter(parameterCommandData.ParameterId) == false)
                    {
                        continue;
                    }

                    // Parameters being written in this same job supply their own values, so they
                    // are not preread.
                    if (parameterWriteRequests.Any(item => item.ParameterId == parameterCommandData.ParameterId))
                    {
                        continue;
                    }

                    // Keeps each preread id once per write command.
                    if (prereadItems.Exists(item => item == parameterCommandData.ParameterId))
                    {
                        continue;
                    }

                    prereadItems.Add(parameterCommandData.ParameterId);
                }

                // Writes that need no preread are left out of the mapping, so a preread failure
                // can never block them.
                if (prereadItems.Count > 0)
                {
                    _writeAndPrereadMapping.Add(writeRequest.ParameterId, prereadItems);
                    list.AddRange(prereadItems);
                }
            }

            return list;
        }

        /// <summary>
        /// A missing parameter, or one whose insecure property reads false, counts as secure.
        /// </summary>
        private bool IsInsecureParameter(String parameterId)
        {
            IParameter parameter = WorkingCopy.ParameterAccess.GetParameter(parameterId);
            if (parameter != null && parameter.TryGetValue<bool>(SecurityInsecurePropertyId, false))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Write commands are collected before read commands. Because AddCommandToList removes
        /// duplicates by command number, a read command sharing a number with an already chosen
        /// write command is dropped.
        /// </summary>
        private IEnumerable<HartCommand> GetSuitableCommands(IEnumerable<ParameterReadRequest> parameterReadRequests, IEnumerable<ParameterWriteRequest> parameterWriteRequests)
        {
            var hartCommands = new List<HartCommand>();

            foreach (ParameterWriteRequest writeRequest in parameterWriteRequests)
            {
                // Writes whose preread failed were already marked insecure in
                // UpdateInfluencedParameterState and are left out silently.
                if (CanWrite(writeRequest.ParameterId) == false)
                {
                    continue;
                }

                HartCommand writeCommand = FindSuitableWriteCommand(writeRequest.ParameterId);
                if (writeCommand == null)
                {
                    SetParameterToInsecure(writeRequest.ParameterId, "Missing corresponding parameter mapping");
                    BusMappingLogger.LogError(String.Format("Invalid BusMapping setting for parameter '{0}'.", writeRequest.ParameterId));
                    continue;
                }

                AddCommandToList(hartCommands, writeCommand);
            }

            foreach (ParameterReadRequest readRequest in parameterReadRequests)
            {
                HartCommand readCommand = FindSuitableReadCommand(readRequest.ParameterId);
                if (readCommand == null)
                {
                    SetParameterToInsecure(readRequest.ParameterId, "Missing corresponding parameter mapping");
                    BusMappingLogger.LogError(String.Format("Invalid BusMapping setting for parameter '{0}'.", readRequest.ParameterId));
                    continue;
                }

                AddCommandToList(hartCommands, readCommand);
            }

            return hartCommands;
        }

        /// <summary>
        /// Resolves each preread parameter to the read command that returns it. Several parameters
        /// answered by one command produce a single request.
        /// </summary>
        private IEnumerable<HartCommand> GetSuitableReadCommands(IEnumerable<String> parametersToRead)
        {
            var hartCommands = new List<HartCommand>();
            foreach (string parameterId in parametersToRead)
            {
                HartCommand readCommand = FindSuitableReadCommand(parameterId);
                if (readCommand == null)
                {
                    SetParameterToInsecure(parameterId, "Missing corresponding parameter mapping");
                    BusMappingLogger.LogError(String.Format("Invalid BusMapping setting for parameter '{0}'.",  parameterId));
                    continue;
                }

                AddCommandToList(hartCommands, readCommand);
            }

            return hartCommands;
        }

        /// <summary>
        /// Linear search by parameter id in the blocked-write list.
        /// </summary>
        private bool CanWrite(String parameterId)
        {
            if (_parametersCanNotBeWritten.Exists(item => item == parameterId))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Picks the first Write command whose request data carries the parameter. The order of
        /// _hartCommands decides which command wins when several match.
        /// </summary>
        private HartCommand FindSuitableWriteCommand(String parameterId)
        {
            return _hartCommands
                .FirstOrDefault(it => it.RequestData.Any(res => res is HartParameterCommandData && ((HartParameterCommandData) res).ParameterId == parameterId) && it.CommandType == CommandType.Write);
        }

        /// <summary>
        /// Same as FindSuitableWriteCommand, but it looks in the response data of Read commands.
        /// </summary>
        private HartCommand FindSuitableReadCommand(String parameterId)
        {
            return _hartCommands
                .FirstOrDefault(it => it.ResponseData.Any(res => res is HartParameterCommandData && ((HartParameterCommandData) res).ParameterId == parameterId) && it.CommandType == CommandType.Read);
        }

        private void AddCommandToList(IList<HartCommand> commandList, HartCommand newCommand)
        {
            // The first command with a given number is kept. Later commands with the same number
            // are ignored, even if they have a different type.
            if (commandList.All(cmd => cmd.CommandNumber != newCommand.CommandNumber))
            {
                //avoid requesting a command twice
                commandList.Add(newCommand);
            }
        }

        /// <summary>
        /// One request per command, in the order the commands were collected.
        /// </summary>
        private FdtList<TransactionRequest> CreateTransactionRequests(IEnumerable<HartCommand> commands, IWorkingCopy workingCopy)
        {
            var result = new FdtList<TransactionRequest>();
            foreach (HartCommand hartCommand in commands)
            {
                TransactionRequest transactionRequest = CreateTransactionRequest(hartCommand, workingCopy);
                result.Add(transactionRequest);
            }

            return result;
        }

        private TransactionRequest CreateTransactionRequest(HartCommand hartCommand, IWorkingCopy workingCopy)
        {
            // Every request gets a fresh GUID as its Id.
            var hartTransactionRequestEx = new HartTransactionRequest(hartCommand.CommandNumber)
            {
                Id = Guid.NewGuid().ToString()
            };
            int maxBitLength = GetCommandRequestDataBitLength(hartCommand);

            // A command with no request data, or only zero-length items, is sent without
            // CommunicationData.
            if (maxBitLength > 0)
            {
                byte[] commandData = CreateCommandDataBuffer(maxBitLength);
                AssemblyCommandData(commandData, hartCommand, workingCopy);
                hartTransactionRequestEx.CommunicationData = commandData;
            }

            return hartTransactionRequestEx;
        }

        /// <summary>
        /// The buffer must reach the end of the furthest item, not the sum of the lengths. Example:
        /// items at bit 0 with length 8 and at bit 8 with length 32 end at bit 40.
        /// </summary>
        private int GetCommandRequestDataBitLength(HartCommand hartCommand)
        {
            int maxBitLength = 0;
            foreach (HartCommandData commandData in hartCommand.RequestData)
            {
                maxBitLength = Math.Max(maxBitLength, (commandData.BitLength + commandData.BitPosition));
            }

            return maxBitLength;
        }

        private byte[] CreateCommandDataBuffer(int bitLength)
        {
            int byteLength = CalculateByteLength(bitLength);
            return new byte[byteLength];
        }

        /// <summary>
        /// Rounds bits up to whole bytes. Example: 40 bits gives 5 bytes, and 12 bits gives 1 byte
        /// plus 1 for the remainder, so 2.
        /// </summary>
        private int CalculateByteLength(int bitLength)
        {
            int byteLength = bitLength / 8;
            if (bitLength % 8 > 0)
            {
                byteLength++;
            }

            return byteLength;
        }

        /// <summary>
        /// Each request item's current working-copy value is converted to bytes and copied into the
        /// shared buffer at the item's BitPosition. Items are written in RequestData order.
        /// </summary>
        private void AssemblyCommandData(byte[] commandData, HartCommand hartCommand, IWorkingCopy workingCopy)
        {
            foreach (HartCommandData command in hartCommand.RequestData)
            {
                object value = command.GetValue(workingCopy);
                byte[] bytes = GetByteData(value, command.BitLength, command.Format);
                BitOperations.InsertByteData(bytes, commandData, CalculateSourceStartBitPosition(command.BitLength), command.BitPosition, command.BitLength);
            }
        }

        /// <summary>
        /// Returns how many leading bits of the converted bytes to skip when the length is not a
        /// multiple of 8. Examples: length 4 gives 4, length 12 gives 8 - 4 = 4, and lengths 8 and
        /// 16 give 0.
        /// </summary>
        private int CalculateSourceStartBitPosition(int dataBitLength)
        {
            if (dataBitLength == 8)
            {
                return 0;
            }

            if (dataBitLength < 8)
            {
                return 8 - dataBitLength;
            }

            if (dataBitLength % 8 == 0)
            {
                return 0;
            }

            return 8 - dataBitLength % 8;
        }

        private byte[] GetByteData(object value, int bitLength, HartCommandDataFormat format)
        {
            // Integer and signed integer formats share one converter. An unknown format yields
            // null, which goes straight on to BitOperations.InsertByteData.
            switch (format)
            {
                case HartCommandDataFormat.FloatFormat:
                    return HartBusMappingConverters.GetFloatBytes(value, bitLength);
                case HartCommandDataFormat.IntegerFormat:
                    return HartBusMappingConverters.GetIntegerBytes(value, bitLength);
                case HartCommandDataFormat.BitEnumeratedFormat:
                    return HartBusMappingConverters.GetBitBytes(value, bitLength);
                case HartCommandDataFormat.SignedIntegerFormat:
                    return HartBusMappingConverters.GetIntegerBytes(value, bitLength);
                case HartCommandDataFormat.UnsignedIntegerFormat:
                    return HartBusMappingConverters.GetUnsignedIntegerBytes(value, bitLength);
                case HartCommandDataFormat.PackedAsciiStringFormat:
                    return HartBusMappingConverters.GetPackedAsciiBytes(value, bitLength);
                case HartCommandDataFormat.Latin1StringFormat:
                    return HartBusMappingConverters.GetLatin1Bytes(value, bitLength);
                case HartCommandDataFormat.TimeFormat:
                    return HartBusMappingConverters.GetTimeBytes(value, bitLength);
                case HartCommandDataFormat.DateFormat:
                    return HartBusMappingConverters.GetDateBytes(value, bitLength);
                default:
                    return null;
            }
        }

        private void MapTransactionResponse(TransactionResponse response)
        {
            var hartTransactionResponse = response as HartTransactionResponse;
            if (hartTransactionResponse == null)
            {
                return;
            }

            // The match is by command number alone. The first command in _hartCommands with that
            // number is used, whatever its type.
            HartCommand hartCommand = GetCorrespondingHartCommand(hartTransactionResponse);
            if (hartCommand == null)
            {
                return;
            }

            MapToParameters(hartTransactionResponse, hartCommand);
        }

        private HartCommand GetCorrespondingHartCommand(HartTransactionResponse hartTransactionResponse)
        {
            return _hartCommands.FirstOrDefault(it => it.CommandNumber == hartTransactionResponse.CommandNumber);
        }

        /// <summary>
        /// Error checks come first: a communication error or a command error flags every response
        /// item of the command, and no values are mapped. Otherwise each response item is mapped on
        /// its own.
        /// </summary>
        private void MapToParameters(HartTransactionResponse hartTransactionResponse, HartCommand hartCommand)
        {
            if (IsCommunicationErrorResponse(hartTransactionResponse))
            {
                UpdateInfluencedParametersState(hartCommand, hartTransactionResponse);
                return;
            }

            if (IsCommandErrorResponse(hartTransactionResponse, hartCommand))
            {
                int? commandStatus = hartTransactionResponse.Status.CommandStatus;
                UpdateInfluencedParametersState(hartCommand, commandStatus);
                return;
            }

            foreach (HartCommandData commandData in hartCommand.ResponseData)
            {
                // During the preread round, items for parameters being written are not mapped, so
                // their working-copy values stay untouched.
                if (_processingPrereadRequests && IsParameterToWrite(commandData))
                {
                    continue;
                }

                // In the final round, items for writes that were blocked after a failed preread
                // are not mapped.
                if ((!_processingPrereadRequests) && (IsParameterFailedToWrite(commandData)))
                {
                    continue;
                }

                // The item must fit inside the received bytes. Example: an item at bit 16 with
                // length 32 ends at bit 48, so it needs 6 bytes, and a 5-byte response gets this
                // error instead.
                if (hartTransactionResponse.CommunicationData == null || ((commandData.BitPosition + commandData.BitLength) > (hartTransactionResponse.CommunicationData.Length * 8)))
                {
                    UpdateInfluencedParameterState(commandData, "CommError InvalidResponse");
                    continue;
                }

                // A conversion or set failure affects only this item. The rest of the response is
                // still mapped.
                try
                {
                    object parameterValue = GetParameterValue(hartTransactionResponse.CommunicationData, commandData.BitPosition, commandData.BitLength, commandData.Format);
                    commandData.SetValue(parameterValue, WorkingCopy);
                }
                catch (Exception ex)
                {
                    UpdateInfluencedParameterState(commandData, "Failed to extract parameter value from response");
                    BusMappingLogger.LogError(ex);
                }
            }
        }

        /// <summary>
        /// Either attached error information or any communication status marks the whole
        /// transaction as failed at the communication level.
        /// </summary>
        private Boolean IsCommunicationErrorResponse(HartTransactionResponse hartTransactionResponse)
        {
            if (hartTransactionResponse.ErrorInformation != null)
            {
                return true;
            }

            if (hartTransactionResponse.Status.CommunicationStatus != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Never true when IsCommunicationErrorResponse is true, so the two checks in
        /// MapToParameters do not overlap. A null or zero command status is never an error.
        /// </summary>
        private Boolean IsCommandErrorResponse(HartTransactionResponse hartTransactionResponse, HartCommand hartCommand)
        {
            if (hartTransactionResponse.ErrorInformation != null)
            {
                return false;
            }

            if (hartTransactionResponse.Status.CommunicationStatus != null)
            {
                return false;
            }

            var commandStatus = hartTransactionResponse.Status.CommandStatus;
            // A nonzero status with no data leaves nothing to map, so it is always treated as an
            // error.
            if (commandStatus != null && commandStatus != 0 && hartTransactionResponse.CommunicationData == null)
            {
                return true;
            }

            if (commandStatus != null && commandStatus != 0 && hartTransactionResponse.CommunicationData != null)
            {
                // When neither the shared list nor the command's own list has any codes, every
                // nonzero status counts as an error.
                if (_errorResponseCodes.Count == 0 && hartCommand.ErrorResponseCodes.Count == 0)
                {
                    return true;
                }

                // Otherwise only codes in one of the lists are errors. Other nonzero codes fall
                // through, and the response data is mapped as usual.
                if (_errorResponseCodes.IsErrorResponseCode((int)commandStatus))
                {
                    return true;
                }

                if (hartCommand.ErrorResponseCodes.IsErrorResponseCode((int)commandStatus))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Mirrors GetByteData, with the same format-to-converter pairing. An unknown format gives
        /// a null value, which is then passed to SetValue.
        /// </summary>
        private object GetParameterValue(byte[] communicationData, int bitPosition, int bitLength, HartCommandDataFormat format)
        {
            switch (format)
            {
                case HartCommandDataFormat.FloatFormat:
                    return HartBusMappingConverters.ExtractFloat(communicationData, bitPosition, bitLength);
                case HartCommandDataFormat.IntegerFormat:
                    return HartBusMappingConverters.ExtractInteger(communicationData, bitPosition, bitLength);
                case HartCommandDataFormat.BitEnumeratedFormat:
                    return HartBusMappingConverters.ExtractBit(communicationData, bitPosition, bitLength);
                case HartCommandDataFormat.SignedIntegerFormat:
                    return HartBusMappingConverters.ExtractInteger(communicationData, bitPosition, bitLength);
                case HartCommandDataFormat.UnsignedIntegerFormat:
                    return HartBusMappingConverters.ExtractUnsignedInteger(communicationData, bitPosition, bitLength);
                case HartCommandDataFormat.PackedAsciiStringFormat:
                    return HartBusMappingConverters.ExtractPackedAscii(communicationData, bitPosition, bitLength);
                case HartCommandDataFormat.Latin1StringFormat:
                    return HartBusMappingConverters.ExtractLatin1(communicationData, bitPosition, bitLength);
                case HartCommandDataFormat.TimeFormat:
                    return HartBusMappingConverters.ExtractTime(communicationData, bitPosition, bitLength);
                case HartCommandDataFormat.DateFormat:
                    return HartBusMappingConverters.ExtractDate(communicationData, bitPosition, bitLength);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Gives every response item of the command the same communication error text.
        /// </summary>
        private void UpdateInfluencedParametersState(HartCommand hartCommand, HartTransactionResponse response)
        {
            string errorMessage = FormatCommunicationErrorMessage(response);
            foreach (HartCommandData commandData in hartCommand.ResponseData)
            {
                UpdateInfluencedParameterState(commandData, errorMessage);
            }
        }

        /// <summary>
        /// Gives every response item of the command the same command error text.
        /// </summary>
        private void UpdateInfluencedParametersState(HartCommand hartCommand, int? commandErrorCode)
        {
            string errorMessage = FormatCommandErrorMessage(commandErrorCode);
            foreach (HartCommandData commandData in hartCommand.ResponseData)
            {
                UpdateInfluencedParameterState(commandData, errorMessage);
            }
        }

        /// <summary>
        /// Sets the error on one item and, in the preread round, passes it on to dependent writes.
        /// Example: A maps to [B] and B's read fails. A is marked insecure with the same text and
        /// added to _parametersCanNotBeWritten, so the final round skips A.
        /// </summary>
        private void UpdateInfluencedParameterState(HartCommandData hartCommandData, string errorInfo)
        {
            // Items that are not parameters have no parameter to flag.
            if (!(hartCommandData is HartParameterCommandData))
            {
                return;
            }

            // In the final round every parameter item gets the error. In the preread round,
            // parameters being written are left alone, as in MapToParameters.
            if ((_processingPrereadRequests == false) || (IsParameterToWrite(hartCommandData) == false))
            {
                hartCommandData.SetErrorInfo(errorInfo, WorkingCopy);
            }

            if (_processingPrereadRequests && (IsParameterToWrite(hartCommandData) == false))
            {
                foreach (KeyValuePair<string, IEnumerable<string>> kvp in _writeAndPrereadMapping)
                {
                    // Writes already blocked are skipped, so each one is added to the list only
                    // once.
                    if (_parametersCanNotBeWritten.Exists(item => item == kvp.Key))
                    {
                        continue;
                    }

                    foreach (string prereadParameter in kvp.Value)
                    {
                        if (prereadParameter == ((HartParameterCommandData)hartCommandData).ParameterId)
                        {
                            SetParameterToInsecure(kvp.Key, errorInfo);
                            _parametersCanNotBeWritten.Add(kvp.Key);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing for an unknown parameter. Each of the two properties is set only when the
        /// parameter defines it.
        /// </summary>
        private void SetParameterToInsecure(String parameterId, String errorInfo)
        {
            IParameter parameter = WorkingCopy.ParameterAccess.GetParameter(parameterId);
            if (parameter != null)
            {
                if (parameter.HasProperty(SecurityInsecurePropertyId))
                {
                    parameter.SetProperty(SecurityInsecurePropertyId, true);
                }
                if (parameter.HasProperty(SecurityErrorInformationPropertyId))
                {
                    parameter.SetProperty(SecurityErrorInformationPropertyId, errorInfo);
                }
            }
        }

        /// <summary>
        /// True when the item's parameter id appears among this job's write requests.
        /// </summary>
        private bool IsParameterToWrite(HartCommandData hartCommandData)
        {
            var hartParameterCommandData = hartCommandData as HartParameterCommandData;
            if (hartParameterCommandData == null)
            {
                return false;
            }

            foreach (ParameterWriteRequest writeRequest in WriteRequests)
            {
                if (hartParameterCommandData.ParameterId == writeRequest.ParameterId)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// After the preread round, any read request, or at least one write that is not blocked,
        /// needs a second round. Example: writes A and D with only A blocked returns true, while
        /// only A written and blocked with no reads returns false.
        /// </summary>
        private bool IsMoreTransactionNeeded()
        {
            if (ReadRequests.Any())
            {
                return true;
            }

            foreach (ParameterWriteRequest writeRequest in WriteRequests)
            {
                bool canWrite = true;
                foreach (string parameterId in _parametersCanNotBeWritten)
                {
                    if (writeRequest.ParameterId == parameterId)
                    {
                        canWrite = false;
                        break;
                    }
                }

                if (canWrite)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True when the item's parameter is a write blocked by a failed preread.
        /// </summary>
        private bool IsParameterFailedToWrite(HartCommandData hartCommandData)
        {
            var hartParameterCommandData = hartCommandData as HartParameterCommandData;
            if (hartParameterCommandData == null)
            {
                return false;
            }

            foreach (string parameterId in _parametersCanNotBeWritten)
            {
                if (hartParameterCommandData.ParameterId == parameterId)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// With attached error information, the message comes from
        /// CommunicationErrorMessageCreator. With only a communication status, it is a fixed
        /// three-line text.
        /// </summary>
        private string FormatCommunicationErrorMessage(HartTransactionResponse errorResponse)
        {
            var errorMessageBuilder = new StringBuilder();
            CommunicationError errors = errorResponse.ErrorInformation;
            if (errors != null)
            {
                return CommunicationErrorMessageCreator.GetErrorMessage(errors);
            }

            errorMessageBuilder.AppendLine("CommError device reported");
            errorMessageBuilder.AppendLine("CommError communication");
            errorMessageBuilder.Append("CommError refer to specification");

            return errorMessageBuilder.ToString();
        }

        /// <summary>
        /// Always returns the same three lines as the status-only communication message. The
        /// command code does not change the text.
        /// </summary>
        private string FormatCommandErrorMessage(int? commandErrorCode)
        {
            var errorMessageBuilder = new StringBuilder();
            errorMessageBuilder.AppendLine("CommError device reported");
            errorMessageBuilder.AppendLine("CommError communication");
            errorMessageBuilder.Append("CommError refer to specification");

            return errorMessageBuilder.ToString();
        }
    }
    /// <summary>
    /// A command list whose Add rejects a second command with the same number, except command 31,
    /// which may appear any number of times. Because Add is hidden with new rather than overridden,
    /// the check runs only when it is called through a HartCommandListMod reference. AddRange,
    /// Insert and calls through List&lt;T&gt; or IList&lt;T&gt; do not check.
    /// </summary>
    public class HartCommandListMod<T> : List<T> where T : HartCommand
    {
        public new void Add(T item)
        {
            if (IsExists(item))
            {
                // The same command number fills both placeholders in the message.
                throw new ArgumentException(String.Format("Add Hart Command {0} fails for Hart Bus mapping manager exists command {0}.", item.CommandNumber));
            }
            base.Add(item);
        }

        private bool IsExists(T item)
        {
            // Command 31 is never reported as a duplicate.
            if (item.CommandNumber == 31)
            {
                return false;
            }

            foreach (T command in this)
            {
                if (command.CommandNumber == item.CommandNumber)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
