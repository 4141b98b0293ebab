// Part of the SQL Server stand-in (see Program.cs): writes the tokens of a TDS reply - LOGINACK,
// ENVCHANGE, COLMETADATA, ROW, DONE/DONEINPROC/DONEPROC, RETURNSTATUS and ERROR.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
    enum ColumnKind { Int, BigInt, Bit, Float, NVarChar, NVarCharMax, Date, DateTime }

    class TokenWriter
    {
        public const byte DoneToken = 0xFD, DoneProcToken = 0xFE, DoneInProcToken = 0xFF;
        public const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;

        /// <summary>
        /// SQL_Latin1_General_CP1_CI_AS.
        /// </summary>
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        static readonly DateTime DateTimeBase = new DateTime(1900, 1, 1);

        readonly MemoryStream _Stream = new MemoryStream();
        readonly BinaryWriter _Writer;
        long _LastDoneStatus = -1;

        public TokenWriter()
        {
            _Writer = new BinaryWriter(_Stream, Encoding.Unicode);
        }

        /// <summary>
        /// The reply; the last DONE token loses its "more" bit.
        /// </summary>
        public byte[] ToArray()
        {
            byte[] bytes = _Stream.ToArray();
            if (_LastDoneStatus >= 0)
                bytes[_LastDoneStatus] &= unchecked((byte)~DoneMore);
            return bytes;
        }

        void BVarChar(string text)
        {
            _Writer.Write((byte)text.Length);
            _Writer.Write(Encoding.Unicode.GetBytes(text));
        }

        void UsVarChar(string text)
        {
            _Writer.Write((ushort)text.Length);
            _Writer.Write(Encoding.Unicode.GetBytes(text));
        }

        public void EnvChange(byte type, string newValue, string oldValue)
        {
            _Writer.Write((byte)0xE3);
            _Writer.Write((ushort)(3 + 2 * (newValue.Length + oldValue.Length)));
            _Writer.Write(type);
            BVarChar(newValue);
            BVarChar(oldValue);
        }

        public void EnvChangeCollation()
        {
            _Writer.Write((byte)0xE3);
            _Writer.Write((ushort)(3 + Collation.Length));
            _Writer.Write((byte)7);
            _Writer.Write((byte)Collation.Length);
            _Writer.Write(Collation);
            _Writer.Write((byte)0);
        }

        public void LoginAck()
        {
            const string program = "Microsoft SQL Server";
            _Writer.Write((byte)0xAD);
            _Writer.Write((ushort)(1 + 4 + 1 + 2 * program.Length + 4));
            _Writer.Write((byte)1);
            _Writer.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            BVarChar(program);
            // The version bytes are fixed, so every login reports the same build, where SQL Server
            // reports the build it runs.
            _Writer.Write(new byte[] { 15, 0, 0x07, 0xD0 });
        }

        public void Error(int number, byte severity, string message)
        {
            // Every error names this fixed server and an empty procedure, where SQL Server gives
            // its own instance name and the procedure the error arose in.
            const string server = "standin";
            _Writer.Write((byte)0xAA);
            _Writer.Write((ushort)(4 + 1 + 1 + 2 + 2 * message.Length + 1 + 2 * server.Length + 1 + 4));
            _Writer.Write(number);
            _Writer.Write((byte)1);
            _Writer.Write(severity);
            UsVarChar(message);
            BVarChar(server);
            BVarChar(string.Empty);
            // The line number is always 1, where SQL Server gives the line of the batch or
            // procedure that raised the error.
            _Writer.Write(1);
        }

        public void Done(byte token, ushort status, ushort command, long rowCount)
        {
            _Writer.Write(token);
            _Writer.Flush();
            _LastDoneStatus = _Stream.Position;
            _Writer.Write(status);
            _Writer.Write(command);
            _Writer.Write(rowCount);
        }

        public void ReturnStatus(int value)
        {
            _Writer.Write((byte)0x79);
            _Writer.Write(value);
        }

        public void ColumnMetadata(IList<string> names, IList<ColumnKind> kinds)
        {
            _Writer.Write((byte)0x81);
            _Writer.Write((ushort)names.Count);
            for (int i = 0; i < names.Count; i++)
            {
                _Writer.Write(0);
                _Writer.Write((ushort)0x0009);
                switch (kinds[i])
                {
                    case ColumnKind.Int: _Writer.Write((byte)0x26); _Writer.Write((byte)4); break;
                    case ColumnKind.BigInt: _Writer.Write((byte)0x26); _Writer.Write((byte)8); break;
                    case ColumnKind.Bit: _Writer.Write((byte)0x68); _Writer.Write((byte)1); break;
                    case ColumnKind.Float: _Writer.Write((byte)0x6D); _Writer.Write((byte)8); break;
                    case ColumnKind.NVarChar: _Writer.Write((byte)0xE7); _Writer.Write((ushort)8000); _Writer.Write(Collation); break;
                    case ColumnKind.NVarCharMax: _Writer.Write((byte)0xE7); _Writer.Write((ushort)0xFFFF); _Writer.Write(Collation); break;
                    case ColumnKind.Date: _Writer.Write((byte)0x28); break;
                    case ColumnKind.DateTime: _Writer.Write((byte)0x6F); _Writer.Write((byte)8); break;
                }
                BVarChar(names[i]);
            }
        }

        /// <summary>
        /// One row; each value is already of the column's .NET type, or null.
        /// </summary>
        public void Row(IList<object> values, IList<ColumnKind> kinds)
        {
            _Writer.Write((byte)0xD1);
            for (int i = 0; i < values.Count; i++)
            {
                object value = values[i];
                switch (kinds[i])
                {
                    case ColumnKind.Int:
                        if (value == null) _Writer.Write((byte)0);
                        else { _Writer.Write((byte)4); _Writer.Write((int)value); }
                        break;
                    case ColumnKind.BigInt:
                        if (value == null) _Writer.Write((byte)0);
                        else { _Writer.Write((byte)8); _Writer.Write((long)value); }
                        break;
                    case ColumnKind.Bit:
                        if (value == null) _Writer.Write((byte)0);
                        else { _Writer.Write((byte)1); _Writer.Write((bool)value ? (byte)1 : (byte)0); }
                        break;
                    case ColumnKind.Float:
                        if (value == null) _Writer.Write((byte)0);
                        else { _Writer.Write((byte)8); _Writer.Write((double)value); }
                        break;
                    case ColumnKind.NVarChar:
                        if (value == null) _Writer.Write((ushort)0xFFFF);
                        else { byte[] text = Encoding.Unicode.GetBytes((string)value); _Writer.Write((ushort)text.Length); _Writer.Write(text); }
                        break;
                    case ColumnKind.NVarCharMax:
                        if (value == null) _Writer.Write(ulong.MaxValue);
                        else
                        {
                            byte[] text = Encoding.Unicode.GetBytes((string)value);
                            _Writer.Write((ulong)text.Length);
                            if (text.Length > 0)
                            {
                                _Writer.Write(text.Length);
                                _Writer.Write(text);
                            }
                            _Writer.Write(0);
                        }
                        break;
                    case ColumnKind.Date:
                        if (value == null) _Writer.Write((byte)0);
                        else
                        {
                            int days = (int)(((DateTime)value).Date - DateTime.MinValue).TotalDays;
                            _Writer.Write((byte)3);
                            _Writer.Write((byte)days);
                            _Writer.Write((byte)(days >> 8));
                            _Writer.Write((byte)(days >> 16));
                        }
                        break;
                    case ColumnKind.DateTime:
                        if (value == null) _Writer.Write((byte)0);
                        else
                        {
                            DateTime time = (DateTime)value;
                            _Writer.Write((byte)8);
                            _Writer.Write((int)(time.Date - DateTimeBase).TotalDays);
                            _Writer.Write((uint)Math.Round(time.TimeOfDay.TotalMilliseconds * 0.3));
                        }
                        break;
                }
            }
        }
    }
}
