/*
 * Holds an attribute parsed from received data, with its payload kept as raw bytes. The
 * constructor reads exactly the given number of bytes from the reader. The accessors then read
 * those bytes on demand as a number, flag, Windows-1252 string or UTF-8 string. Writing sends the
 * bytes back unchanged.
 */
using System;
using System.IO;
using System.Text;
using log4net;
using ZusiFahrpultLib.Miscellaneous;

namespace ZusiFahrpultLib.ZusiRemote
{
    [Serializable]
    public sealed class ZusiRemoteControlCommonAttribute : ZusiRemoteControlAttribute<byte[]>
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(ZusiRemoteControlCommonAttribute));
        private readonly int _size;

        public int DataSize
        {
            get => _size;
        }

        /// <summary>
        /// len counts the payload only, because the caller has already read the 2-byte ID. A
        /// negative length, or one larger than the bytes left in the stream, throws
        /// InvalidDataException before anything is read, so a truncated message never yields a
        /// short buffer.
        /// </summary>
        public ZusiRemoteControlCommonAttribute(int id, BinaryReader br, int len) :
            base(id)
        {
            if (len < 0 || len > br.BaseStream.Length - br.BaseStream.Position)
            {
                throw new InvalidDataException($"invalid attribute length {len}");
            }

            // _size keeps the length passed in. GetValueSize and the bool and byte checks use it
            // even if Value is later replaced through the public setter.
            _size = len;
            Value = new byte[len];
            br.Read(Value, 0, len);
        }

        /// <summary>
        /// Null or empty gives an empty string. Example: for the payload EF BB BF 41, decoding
        /// starts at offset 3 with a count of 1. This method decodes UTF-8, while
        /// GetValue&lt;string&gt; decodes Windows-1252.
        /// </summary>
        public string GetUtf8String()
        {
            if (Value == null || Value.Length == 0)
            {
                return string.Empty;
            }

            var offset = 0;
            var count = Value.Length;

            if (Value.Length >= 3)
            {
                // remove UTF-8 BOM from string
                if (Value[0] == 239 && Value[1] == 187 && Value[2] == 191)
                {
                    offset += 3;
                    count -= 3;
                }
            }

            return Encoding.UTF8.GetString(Value, offset, count);
        }

        /// <summary>
        /// Any exception during conversion is logged and default(T) is returned. A payload too
        /// short for the requested type therefore yields 0, false or null instead of throwing, and
        /// an unsupported T also yields default.
        /// </summary>
        public T GetValue<T>()
        {
            try
            {
                if (typeof(T) == typeof(bool))
                {
                    // bool is true only when the first byte is exactly 1; an empty payload gives
                    // false.
                    return _size > 0 ? (T)(object)(Value[0] == 1) : default(T);
                }
                if (typeof(T) == typeof(bool?))
                {
                    // Three-state flag: 1 means false, 2 means true, and any other first byte
                    // means null. An empty payload makes Value[0] throw, which lands in the catch
                    // and also yields null.
                    switch (Value[0])
                    {
                        case 1:
                            return (T)(object)false;
                        case 2:
                            return (T)(object)true;
                        default:
                            return default;
                    }
                }
                if (typeof(T) == typeof(sbyte))
                {
                    return _size > 0 ? (T)(object)(sbyte)Value[0] : default(T);
                }
                if (typeof(T) == typeof(byte))
                {
                    return _size > 0 ? (T)(object)Value[0] : default(T);
                }
                if (typeof(T) == typeof(short))
                {
                    // Multi-byte types read from offset 0 in machine byte order, and extra
                    // trailing bytes are ignored. Example: a 4-byte payload read as short uses
                    // only its first two bytes.
                    return (T)(object)BitConverter.ToInt16(Value, 0);
                }
                if (typeof(T) == typeof(ushort))
                {
                    return (T)(object)BitConverter.ToUInt16(Value, 0);
                }
                if (typeof(T) == typeof(int))
                {
                    return (T)(object)BitConverter.ToInt32(Value, 0);
                }
                if (typeof(T) == typeof(uint))
                {
                    return (T)(object)BitConverter.ToUInt32(Value, 0);
                }
                if (typeof(T) == typeof(long))
                {
                    return (T)(object)BitConverter.ToInt64(Value, 0);
                }
                if (typeof(T) == typeof(float))
                {
                    return (T)(object)BitConverter.ToSingle(Value, 0);
                }
                if (typeof(T) == typeof(double))
                {
                    return (T)(object)BitConverter.ToDouble(Value, 0);
                }
                if (typeof(T) == typeof(string))
                {
                    return (T)(object)(Value != null && Value.Length > 0 ? Utils.Encoding1252.GetString(Value) : string.Empty);
                }
            }
            catch (Exception e)
            {
                _log.ErrorFormat("error while reading a value of type {0}", typeof(T));
                _log.Error(e.ToString());
            }

            return default(T);
        }

        /// <summary>
        /// Write sends the received bytes again, so the length prefix is the received length plus
        /// 2.
        /// </summary>
        protected override int GetValueSize() => _size;

        protected override void WriteValue(BinaryWriter bw)
        {
            bw.Write(Value);
        }
    }
}
