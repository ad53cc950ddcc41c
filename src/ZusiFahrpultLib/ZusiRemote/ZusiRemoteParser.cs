/*
 * Buffers incoming bytes and splits them into complete top-level messages. Received bytes go
 * through Append into one MemoryStream. A parse cycle calls BeginParse, then TryParse to learn
 * whether a whole message is present and how long it is, then Parse, Skip or GetRawData to consume
 * it, and finally EndParse. EndParse either moves the unread rest to the front or sets the
 * position back to the end to wait for more data. Append writes at the current position, so it
 * must not be called between BeginParse and EndParse.
 */
using System;
using System.IO;
using System.Text;
using log4net;
using Sovoma;
using ZusiFahrpultLib.Miscellaneous;

namespace ZusiFahrpultLib.ZusiRemote
{
    public sealed class ZusiRemoteParser : Disposable
    {
        private readonly MemoryStream _dataStream = new MemoryStream();
        private static readonly ILog _log = LogManager.GetLogger(typeof(ZusiRemoteParser));
        /// <summary>
        /// Counts the buffered bytes. It is set from the stream position after each Append, and
        /// EndParse uses it to find how much data is still unread.
        /// </summary>
        private long _dataSizeTotal;

        public static ZusiRemoteParser Load(string filename)
        {
            if (File.Exists(filename))
            {
                return new ZusiRemoteParser(filename);
            }
            else
            {
                throw new FileNotFoundException($"File {filename} does not exists.");
            }
        }

        public ZusiRemoteParser()
        {
        }

        /// <summary>
        /// Writes at the current position, which after EndParse is the end of the kept data.
        /// </summary>
        public void Append(byte[] source, int start, int count)
        {
            _dataStream.Write(source, start, count);
            _dataSizeTotal = _dataStream.Position;
        }

        public void BeginParse()
        {
            Sovoma.StreamEx.Rewind(_dataStream);
        }

        /// <summary>
        /// With dataProcessed true, the bytes after the current position are copied to the front.
        /// Example: with 30 bytes buffered and 18 consumed, 12 bytes move to the start and writing
        /// resumes after them. With false, the position returns to the end so the next Append
        /// extends the partial message. Once capacity reaches 1 MB, a warning is logged and Reset
        /// is called instead.
        /// </summary>
        public void EndParse(bool dataProcessed)
        {
            if (dataProcessed)
            {
                int remain = (int)(_dataSizeTotal - _dataStream.Position);

                if (remain > 0)
                {
                    // move remaining data to start

                    var remainData = new byte[remain];
                    _dataStream.Read(remainData, 0, remain);
                    Sovoma.StreamEx.Reset(_dataStream);
                    _dataStream.Write(remainData, 0, remain);
                }
                else
                {
                    Sovoma.StreamEx.Reset(_dataStream);
                }
            }
            else
            {
                // dump data in case of errors (1 MB limit)

                if (_dataStream.Capacity >= 1024 * 1024)
                {
                    _log.WarnFormat("input stream capacity has reached the paint threshold of 1 MB");
                    Sovoma.StreamEx.Reset(_dataStream);
                }
                else
                {
                    _dataStream.Seek(_dataSizeTotal, SeekOrigin.Begin);
                }
            }
        }

        /// <summary>
        /// Copies length bytes from the current position without moving it, so the caller must Skip
        /// past them afterwards.
        /// </summary>
        public byte[] GetRawData(int length)
        {
            var ret = new byte[length];
            Array.Copy(_dataStream.GetBuffer(), _dataStream.Position, ret, 0, length);
            return ret;
        }

        /// <summary>
        /// Parses one node at the current position and leaves the position after its end marker. An
        /// incomplete message throws, so TryParse should confirm first.
        /// </summary>
        public ZusiRemoteControlNode Parse()
        {
            using var br = new BinaryReader(_dataStream, Utils.Encoding1252, true);
            return new ZusiRemoteControlNode(br);
        }

        public void Skip(int length)
        {
            _dataStream.Seek(length, SeekOrigin.Current);
        }

        /// <summary>
        /// Returns the byte length of the complete top-level message at the current position, or 0
        /// if it is incomplete or malformed. The finally block restores the position in every case,
        /// so nothing is consumed. Example: 0, ID 1, then length 4 with ID and 2 data bytes, then
        /// -1 gives 4+2+4+4+4 = 18.
        /// </summary>
        public int TryParse()
        {
            var pos = _dataStream.Position;

            try
            {
                using var br = new BinaryReader(_dataStream, Encoding.UTF8, true);
                if (TryParse(br, 0))
                {
                    return (int)(_dataStream.Position - pos);
                }
            }
            finally
            {
                _dataStream.Position = pos;
            }

            return 0;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _dataStream.Dispose();
            }
        }

        /// <summary>
        /// Checks structure only and seeks over payloads. At level 0 exactly one item is examined,
        /// and it must be a node; a top-level attribute fails. Inside nodes, items are read until
        /// the negative end marker. Returns false whenever data runs out.
        /// </summary>
        public bool TryParse(BinaryReader br, uint level)
        {
            var hadData = false;

            if (!br.TryReadInt32(out var len))
            {
                return false;
            }

            while (len >= 0)
            {
                if (len == 0)
                {
                    // sub-node follows

                    if (level == 0 && !hadData)
                    {
                        hadData = true;
                    }

                    // A negative node ID is treated as malformed.
                    if (!br.TryReadInt16(out var id) || id < 0)
                    {
                        return false;
                    }

                    if (!TryParse(br, level + 1))
                    {
                        return false;
                    }
                }
                else
                {
                    // some data follows

                    if (level == 0 && !hadData)
                    {
                        return false;
                    }

                    if (br.BaseStream.Remain() < len)
                    {
                        return false;
                    }

                    // The attribute's ID is not read here, so seeking len bytes skips the ID and
                    // the payload together.
                    br.BaseStream.Seek(len, SeekOrigin.Current);
                }

                if (level == 0)
                {
                    break;
                }

                if (!br.TryReadInt32(out len))
                {
                    // we don't have this many data available and need some more or until timeout
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Loads the whole file into the buffer, records its size and rewinds so parsing starts at
        /// the first byte.
        /// </summary>
        private ZusiRemoteParser(string filename)
        {
            using FileStream stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read);

            stream.CopyTo(_dataStream);

            _dataSizeTotal = _dataStream.Position;
            Sovoma.StreamEx.Rewind(_dataStream);
        }
    }
}
