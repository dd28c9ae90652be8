// Plain stand-in for the HART field device: holds its polling address, the data of each read
// command (zeroed at first) and answers commands; a write stores its data where its read returns it.
// Not the transmitter: it measures nothing and checks no value.
namespace Fdt.Frame
{
    using System;
    using System.Collections.Generic;
    using Fdt.Communication.Hart;

    public class HartDevice
    {
        /// <summary>The read commands and the length of their data.</summary>
        private static readonly Dictionary<int, int> ReadCommands = new Dictionary<int, int>
        {
            { 0, 22 }, { 12, 24 }, { 13, 21 }, { 14, 16 }, { 15, 18 }, { 16, 3 }, { 20, 32 },
            { 31, 5 }, { 33, 18 }, { 48, 9 }, { 128, 10 }, { 160, 5 }
        };

        /// <summary>Each write command: the read command that returns its data, and the byte there where it starts.</summary>
        private static readonly Dictionary<int, int[]> WriteCommands = new Dictionary<int, int[]>
        {
            { 17, new[] { 12, 0 } }, { 18, new[] { 13, 0 } }, { 19, new[] { 16, 0 } }, { 22, new[] { 20, 0 } },
            { 34, new[] { 15, 11 } }, { 35, new[] { 15, 2 } }, { 129, new[] { 128, 0 } }, { 161, new[] { 160, 0 } },
            { 31, new[] { 31, 0 } }
        };

        public HartDevice(byte pollingAddress)
        {
            PollingAddress = pollingAddress;
            Data = new Dictionary<int, byte[]>();
            ResponseCodes = new Dictionary<int, int>();
            foreach (var command in ReadCommands)
            {
                Data[command.Key] = new byte[command.Value];
            }
        }

        public byte PollingAddress { get; set; }

        /// <summary>The data that each read command returns.</summary>
        public IDictionary<int, byte[]> Data { get; private set; }

        /// <summary>A response code to answer a command with, instead of its data.</summary>
        public IDictionary<int, int> ResponseCodes { get; private set; }

        public HartTransactionResponse Answer(HartTransactionRequest request)
        {
            var response = new HartTransactionResponse(request.CommandNumber);
            int responseCode;
            int[] target;
            if (ResponseCodes.TryGetValue(request.CommandNumber, out responseCode))
            {
                response.Status.CommandStatus = responseCode;
            }
            else if (WriteCommands.TryGetValue(request.CommandNumber, out target) && (request.CommandNumber != 31 || request.CommunicationData[1] == 128))
            {
                byte[] data = (byte[])request.CommunicationData.Clone();
                if (request.CommandNumber == 31)
                {
                    // The write with selector 128 is stored where the read with selector 1 returns it.
                    data[1] = 1;
                }

                Array.Copy(data, 0, Data[target[0]], target[1], Math.Min(data.Length, Data[target[0]].Length - target[1]));
                response.Status.CommandStatus = 0;
                response.CommunicationData = (byte[])request.CommunicationData.Clone();
            }
            else if (Data.ContainsKey(request.CommandNumber))
            {
                response.Status.CommandStatus = 0;
                response.CommunicationData = (byte[])Data[request.CommandNumber].Clone();
            }
            else
            {
                response.Status.CommandStatus = 64;
            }

            return response;
        }
    }
}
