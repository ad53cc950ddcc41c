/*
 * Defines a string attribute written as Windows-1252 bytes with no terminator. Its length prefix
 * is the string's character count plus 2 for the ID.
 */
using System;
using System.IO;
using System.Text;
using ZusiFahrpultLib.Miscellaneous;

namespace ZusiFahrpultLib.ZusiRemote
{
    [Serializable]
    public sealed class ZusiRemoteControlAttributeString : ZusiRemoteControlAttribute<string>
    {
        private bool _isCP1252;
        public bool IsCP1252 { get => _isCP1252; set => _isCP1252 = value; }

        public ZusiRemoteControlAttributeString(int id)
            : base(id)
        {
        }

        public ZusiRemoteControlAttributeString(int id, string value)
            : base(id, value)
        {
        }

        /// <summary>
        /// Null and empty strings both give size 0 and an empty payload.
        /// </summary>
        protected override int GetValueSize() => string.IsNullOrEmpty(Value) ? 0 : Value.Length;

        /// <summary>
        /// Both branches emit Windows-1252 bytes. The second branch gets there by encoding the
        /// string as UTF-8 and then converting those bytes to 1252.
        /// </summary>
        protected override void WriteValue(BinaryWriter bw)
        {
            if (_isCP1252)
            {
                bw.Write(Utils.Encoding1252.GetBytes(Value ?? string.Empty));
            }
            else
            {
                bw.Write(Encoding.Convert(Encoding.UTF8, Utils.Encoding1252, Encoding.UTF8.GetBytes(Value ?? string.Empty)));
            }
        }
    }
}
