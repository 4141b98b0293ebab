// Part of the SQL Server stand-in (see Program.cs): reads an RPC request for sp_executesql - the
// statement and its typed parameters (int, bit, float, nvarchar up to max, varchar, ntext, datetime,
// date, NULL).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
    class Parameter
    {
        public string Name;
        public object Value;
    }

    static class RpcReader
    {
        const ushort SpExecuteSql = 10;
        static readonly DateTime DateTimeBase = new DateTime(1900, 1, 1);

        /// <summary>
        /// Null on success, else the message of the error to return.
        /// </summary>
        public static string Read(byte[] payload, out string statement, out List<Parameter> parameters)
        {
            statement = null;
            parameters = new List<Parameter>();
            BinaryReader reader = new BinaryReader(new MemoryStream(payload), Encoding.Unicode);
            int headers = reader.ReadInt32();
            reader.BaseStream.Position = headers;
            ushort nameLength = reader.ReadUInt16();
            if (nameLength == 0xFFFF)
            {
                ushort procId = reader.ReadUInt16();
                if (procId != SpExecuteSql)
                    return "Could not find stored procedure with id " + procId + ".";
            }
            else
            {
                string name = Encoding.Unicode.GetString(reader.ReadBytes(nameLength * 2));
                if (!name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
                    return "Could not find stored procedure '" + name + "'.";
            }
            reader.ReadUInt16();

            int index = 0;
            while (reader.BaseStream.Position < reader.BaseStream.Length)
            {
                byte first = reader.ReadByte();
                if (first == 0x80 || first == 0xFF)
                    break;
                string name = Encoding.Unicode.GetString(reader.ReadBytes(first * 2));
                reader.ReadByte();
                object value = ReadValue(reader);
                if (index == 0)
                    statement = (string)value;
                else if (index > 1)
                    parameters.Add(new Parameter { Name = name, Value = value });
                index++;
            }
            return statement == null ? "Procedure or function 'sp_executesql' expects parameter '@statement', which was not supplied." : null;
        }

        static object ReadValue(BinaryReader reader)
        {
            byte type = reader.ReadByte();
            switch (type)
            {
                case 0x26: // INTN
                    {
                        reader.ReadByte();
                        byte length = reader.ReadByte();
                        switch (length)
                        {
                            case 0: return null;
                            case 1: return (long)reader.ReadByte();
                            case 2: return (long)reader.ReadInt16();
                            case 4: return (long)reader.ReadInt32();
                            default: return reader.ReadInt64();
                        }
                    }
                case 0x68: // BITN
                    {
                        reader.ReadByte();
                        byte length = reader.ReadByte();
                        return length == 0 ? null : (object)(reader.ReadByte() != 0);
                    }
                case 0x6D: // FLTN
                    {
                        reader.ReadByte();
                        byte length = reader.ReadByte();
                        if (length == 0) return null;
                        return length == 4 ? reader.ReadSingle() : reader.ReadDouble();
                    }
                case 0xE7: // NVARCHAR
                case 0xA7: // VARCHAR
                    {
                        ushort maxLength = reader.ReadUInt16();
                        reader.ReadBytes(5);
                        Encoding encoding = type == 0xE7 ? Encoding.Unicode : Encoding.Latin1;
                        if (maxLength == 0xFFFF)
                            return ReadPlp(reader, encoding);
                        ushort length = reader.ReadUInt16();
                        return length == 0xFFFF ? null : encoding.GetString(reader.ReadBytes(length));
                    }
                case 0x63: // NTEXT
                case 0x23: // TEXT
                    {
                        reader.ReadInt32();
                        reader.ReadBytes(5);
                        int length = reader.ReadInt32();
                        if (length == -1) return null;
                        return (type == 0x63 ? Encoding.Unicode : Encoding.Latin1).GetString(reader.ReadBytes(length));
                    }
                case 0x6F: // DATETIMEN
                    {
                        reader.ReadByte();
                        byte length = reader.ReadByte();
                        if (length == 0) return null;
                        if (length == 4)
                            return DateTimeBase.AddDays(reader.ReadUInt16()).AddMinutes(reader.ReadUInt16());
                        int days = reader.ReadInt32();
                        uint ticks = reader.ReadUInt32();
                        return DateTimeBase.AddDays(days).AddMilliseconds(Math.Round(ticks / 0.3));
                    }
                case 0x28: // DATEN
                    {
                        byte length = reader.ReadByte();
                        if (length == 0) return null;
                        byte[] days = reader.ReadBytes(3);
                        return DateTime.MinValue.AddDays(days[0] | (days[1] << 8) | (days[2] << 16));
                    }
                default:
                    throw new InvalidDataException("Parameters of TDS type 0x" + type.ToString("X2") + " are not supported by this stand-in.");
            }
        }

        static string ReadPlp(BinaryReader reader, Encoding encoding)
        {
            ulong total = reader.ReadUInt64();
            if (total == ulong.MaxValue)
                return null;
            MemoryStream text = new MemoryStream();
            while (true)
            {
                int chunk = reader.ReadInt32();
                if (chunk == 0)
                    break;
                text.Write(reader.ReadBytes(chunk), 0, chunk);
            }
            return encoding.GetString(text.ToArray());
        }
    }
}
