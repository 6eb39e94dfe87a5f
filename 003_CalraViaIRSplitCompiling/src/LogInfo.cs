/*
 * A tree node describing one named region of the compiled output: its address, size, raw bytes
 * shown as hex, and child fields. Memory.GetLog builds a root for the whole byte stream and adds
 * one child per chunk, taken from each chunk's own log.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CalraVia.IRSplit.Common.Utilities;

namespace CalraVia.IRSplit.Compiling
{
    public class LogInfo
    {
        /// <summary>
        /// Shorthand for a single-byte entry whose size is 1.
        /// </summary>
        public LogInfo(uint address, string name, byte b): this(address, name, 1, new byte[] { b })
        {
        }

        public LogInfo(uint address, string name, int size, IEnumerable<byte> bytes)
        {
            m_address = address;
            m_name = name;
            m_size = size;
            // The byte sequence is kept by reference and converted to hex only when HexValue is
            // read.
            m_bytes = bytes;
            m_fields = new List<LogInfo>();
        }

        public ReadOnlyCollection<LogInfo> Fields
        {
            // Each read builds a new read-only wrapper over the live list, so fields added later
            // through AddField show up in it.
            get { return new ReadOnlyCollection<LogInfo>(m_fields); }
        }

        public string Name
        {
            get { return m_name; }
        }

        public uint Address
        {
            get { return m_address; }
        }

        public int Size
        {
            get { return m_size; }
        }

        public string HexValue
        {
            get { return Converter.ByteToHex(m_bytes); }
        }

        internal void AddField(LogInfo logInfo)
        {
            m_fields.Add(logInfo);
        }

        public override string ToString()
        {
            // The address is printed in decimal, while the value is printed as hex.
            return (Name + "(" + Address + ") => " + HexValue);
        }

        private uint                m_address;
        private string              m_name;
        private int                 m_size;
        private IEnumerable<byte>   m_bytes;
        private List<LogInfo>       m_fields;
    }   
}
