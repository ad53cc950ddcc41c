namespace ZusiFahrpultLib
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The handshake's answers; AckNeededData is null when Zusi rejected the hello.
    /// </summary>
    public class ClientConnectedEventArgs : EventArgs
    {
        public AckHello AckHello { get; }
        public AckNeededData AckNeededData { get; }

        public ClientConnectedEventArgs(AckHello ackHello, AckNeededData ackNeededData)
        {
            AckHello = ackHello;
            AckNeededData = ackNeededData;
        }
    }

    /// <summary>
    /// One complete raw packet, for an external parser.
    /// </summary>
    public class DataReceivedEventArgs : EventArgs
    {
        public byte[] Data { get; }

        public DataReceivedEventArgs(byte[] data) => Data = data;
    }

    /// <summary>
    /// The bytes of one Receive step. Data is the shared receive buffer; only Length bytes are valid.
    /// </summary>
    public class DumpEventArgs : EventArgs
    {
        public byte[] Data { get; }
        public int Length { get; }

        public DumpEventArgs(byte[] data, int length)
        {
            Data = data;
            Length = length;
        }
    }

    public class FtdDataReceivedEventArgs : EventArgs
    {
        public FtdData Data { get; }
        public IEnumerable<FtdIdValuePair> Values => Data.Values;

        public FtdDataReceivedEventArgs(FtdData data) => Data = data;
    }

    public class ProgDataReceivedEventArgs : EventArgs
    {
        public ProgData Data { get; }
        public IEnumerable<ProgIdValuePair> Values => Data.Values;

        public ProgDataReceivedEventArgs(ProgData data) => Data = data;
    }

    public class OperationReceivedEventArgs : EventArgs
    {
        public Operation Operation { get; }

        public OperationReceivedEventArgs(Operation operation) => Operation = operation;
    }
}
