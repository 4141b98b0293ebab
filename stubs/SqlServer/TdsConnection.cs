// Part of the SQL Server stand-in (see Program.cs): one TCP connection. PRELOGIN and LOGIN7 in plain TDS
// packets, then - when the client asked for MARS - every TDS message inside SMP sessions (SYN, DATA,
// ACK, FIN) on the same connection.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn
{
    class TdsConnection
    {
        const byte Prelogin = 0x12, Login7 = 0x10, SqlBatch = 0x01, Rpc = 0x03, Attention = 0x06, TransactionManager = 0x0E, Reply = 0x04;
        const byte SmpSyn = 0x01, SmpAck = 0x02, SmpFin = 0x04, SmpData = 0x08;

        readonly TcpClient _Client;
        readonly Stream _Stream;
        readonly string _DataFolder, _LoginName, _LoginPassword;
        readonly int _Spid;
        readonly Dictionary<ushort, Session> _Sessions = new Dictionary<ushort, Session>();
        int _PacketSize = 4096;
        bool _Mars;
        SqlRunner _Runner;

        /// <summary>
        /// One MARS session, or the whole connection without MARS.
        /// </summary>
        class Session
        {
            public ushort Id;
            public uint SendSequence;
            public uint ReceiveWindow = 4;
            public MemoryStream Message = new MemoryStream();
            public byte MessageType;
        }

        public TdsConnection(TcpClient client, string dataFolder, string loginName, string loginPassword, int spid)
        {
            _Client = client;
            _Client.NoDelay = true;
            _Stream = client.GetStream();
            _DataFolder = dataFolder;
            _LoginName = loginName;
            _LoginPassword = loginPassword;
            _Spid = spid;
        }

        public void Run()
        {
            try
            {
                byte type;
                byte[] payload = ReadPlainMessage(out type);
                if (type != Prelogin)
                    return;
                SendPlain(PreloginReply(payload));

                payload = ReadPlainMessage(out type);
                if (type != Login7 || !Login(payload))
                    return;

                if (_Mars)
                    RunMars();
                else
                {
                    while (true)
                    {
                        payload = ReadPlainMessage(out type);
                        SendPlain(Handle(type, payload));
                    }
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            catch (Exception e)
            {
                Console.Error.WriteLine("connection " + _Spid + ": " + e);
            }
            finally
            {
                if (_Runner != null)
                    _Runner.Dispose();
                _Client.Close();
            }
        }

        #region Plain TDS packets

        byte[] ReadExactly(int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = _Stream.Read(buffer, read, count - read);
                if (n == 0)
                    throw new EndOfStreamException();
                read += n;
            }
            return buffer;
        }

        byte[] ReadPlainMessage(out byte type)
        {
            MemoryStream message = new MemoryStream();
            type = 0;
            while (true)
            {
                byte[] header = ReadExactly(8);
                type = header[0];
                int length = (header[2] << 8) | header[3];
                message.Write(ReadExactly(length - 8), 0, length - 8);
                if ((header[1] & 0x01) != 0)
                    return message.ToArray();
            }
        }

        /// <summary>
        /// Splits a reply into TDS packets of the negotiated size.
        /// </summary>
        List<byte[]> Packets(byte[] payload)
        {
            List<byte[]> packets = new List<byte[]>();
            int chunk = _PacketSize - 8;
            int offset = 0;
            byte packetId = 1;
            do
            {
                int length = Math.Min(chunk, payload.Length - offset);
                bool last = offset + length >= payload.Length;
                byte[] packet = new byte[length + 8];
                packet[0] = Reply;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((length + 8) >> 8);
                packet[3] = (byte)(length + 8);
                packet[4] = (byte)(_Spid >> 8);
                packet[5] = (byte)_Spid;
                packet[6] = packetId++;
                Array.Copy(payload, offset, packet, 8, length);
                packets.Add(packet);
                offset += length;
            }
            while (offset < payload.Length);
            return packets;
        }

        void SendPlain(byte[] payload)
        {
            foreach (byte[] packet in Packets(payload))
                _Stream.Write(packet, 0, packet.Length);
            _Stream.Flush();
        }

        #endregion

        #region MARS (SMP)

        void RunMars()
        {
            while (true)
            {
                byte[] header = ReadExactly(16);
                byte flags = header[1];
                ushort sid = BitConverter.ToUInt16(header, 2);
                uint length = BitConverter.ToUInt32(header, 4);
                uint sequence = BitConverter.ToUInt32(header, 8);
                byte[] data = length > 16 ? ReadExactly((int)length - 16) : new byte[0];

                Session session;
                _Sessions.TryGetValue(sid, out session);
                if (flags == SmpSyn)
                {
                    _Sessions[sid] = new Session { Id = sid };
                }
                else if (flags == SmpFin)
                {
                    _Sessions.Remove(sid);
                }
                else if (flags == SmpData && session != null)
                {
                    // The client may send up to, not including, the window's sequence number.
                    session.ReceiveWindow = sequence + 4;
                    SendSmp(session, SmpAck, null);
                    int offset = 0;
                    while (offset + 8 <= data.Length)
                    {
                        int packetLength = (data[offset + 2] << 8) | data[offset + 3];
                        session.MessageType = data[offset];
                        session.Message.Write(data, offset + 8, packetLength - 8);
                        bool last = (data[offset + 1] & 0x01) != 0;
                        offset += packetLength;
                        if (last)
                        {
                            byte[] payload = session.Message.ToArray();
                            session.Message = new MemoryStream();
                            foreach (byte[] packet in Packets(Handle(session.MessageType, payload)))
                                SendSmp(session, SmpData, packet);
                        }
                    }
                }
            }
        }

        void SendSmp(Session session, byte flags, byte[] data)
        {
            int length = 16 + (data == null ? 0 : data.Length);
            byte[] frame = new byte[length];
            frame[0] = 0x53;
            frame[1] = flags;
            BitConverter.GetBytes(session.Id).CopyTo(frame, 2);
            BitConverter.GetBytes((uint)length).CopyTo(frame, 4);
            uint sequence = flags == SmpData ? ++session.SendSequence : session.SendSequence;
            BitConverter.GetBytes(sequence).CopyTo(frame, 8);
            BitConverter.GetBytes(session.ReceiveWindow).CopyTo(frame, 12);
            if (data != null)
                data.CopyTo(frame, 16);
            _Stream.Write(frame, 0, frame.Length);
            _Stream.Flush();
        }

        #endregion

        #region Login

        byte[] PreloginReply(byte[] request)
        {
            byte clientMars = 0;
            for (int i = 0; i < request.Length && request[i] != 0xFF; i += 5)
            {
                int offset = (request[i + 1] << 8) | request[i + 2];
                if (request[i] == 0x04 && offset < request.Length)
                    clientMars = request[offset];
            }
            _Mars = clientMars == 1;

            // VERSION 15.0.2000, ENCRYPTION not supported, INSTOPT, THREADID (empty), MARS.
            byte[][] values =
            {
                new byte[] { 15, 0, 0x07, 0xD0, 0, 0 },
                new byte[] { 0x02 },
                new byte[] { 0x00 },
                new byte[0],
                new byte[] { clientMars }
            };
            byte[] tokens = { 0x00, 0x01, 0x02, 0x03, 0x04 };
            MemoryStream reply = new MemoryStream();
            int dataOffset = tokens.Length * 5 + 1;
            for (int i = 0; i < tokens.Length; i++)
            {
                reply.WriteByte(tokens[i]);
                reply.WriteByte((byte)(dataOffset >> 8));
                reply.WriteByte((byte)dataOffset);
                reply.WriteByte(0);
                reply.WriteByte((byte)values[i].Length);
                dataOffset += values[i].Length;
            }
            reply.WriteByte(0xFF);
            foreach (byte[] value in values)
                reply.Write(value, 0, value.Length);
            return reply.ToArray();
        }

        static string LoginString(byte[] login, int field)
        {
            int offset = BitConverter.ToUInt16(login, field);
            int chars = BitConverter.ToUInt16(login, field + 2);
            return Encoding.Unicode.GetString(login, offset, chars * 2);
        }

        /// <summary>
        /// Checks LOGIN7's SQL authentication against the one login and opens its database.
        /// </summary>
        bool Login(byte[] login)
        {
            int requestedPacketSize = BitConverter.ToInt32(login, 8);
            string user = LoginString(login, 40);
            int passwordOffset = BitConverter.ToUInt16(login, 44);
            int passwordChars = BitConverter.ToUInt16(login, 46);
            byte[] password = new byte[passwordChars * 2];
            for (int i = 0; i < password.Length; i++)
            {
                byte b = (byte)(login[passwordOffset + i] ^ 0xA5);
                password[i] = (byte)((b << 4) | (b >> 4));
            }
            string database = LoginString(login, 68);

            TokenWriter reply = new TokenWriter();
            if (user != _LoginName || Encoding.Unicode.GetString(password) != _LoginPassword)
            {
                reply.Error(18456, 14, "Login failed for user '" + user + "'.");
                reply.Done(TokenWriter.DoneToken, TokenWriter.DoneError, 0, 0);
                SendPlain(reply.ToArray());
                return false;
            }
            if (database == string.Empty)
                database = "master";
            _Runner = new SqlRunner(Path.Combine(_DataFolder, database + ".db"));
            if (requestedPacketSize >= 512 && requestedPacketSize <= 32767)
                _PacketSize = requestedPacketSize;

            reply.EnvChange(1, database, "master");
            reply.LoginAck();
            reply.EnvChangeCollation();
            reply.EnvChange(4, _PacketSize.ToString(), "4096");
            reply.Done(TokenWriter.DoneToken, 0, 0, 0);
            SendPlain(reply.ToArray());
            return true;
        }

        #endregion

        /// <summary>
        /// Runs one request and gives the reply's tokens.
        /// </summary>
        byte[] Handle(byte type, byte[] payload)
        {
            TokenWriter reply = new TokenWriter();
            switch (type)
            {
                case SqlBatch:
                    {
                        int headers = BitConverter.ToInt32(payload, 0);
                        _Runner.Execute(Encoding.Unicode.GetString(payload, headers, payload.Length - headers), null, reply, false);
                        break;
                    }
                case Rpc:
                    {
                        string statement;
                        List<Parameter> parameters;
                        string error = RpcReader.Read(payload, out statement, out parameters);
                        if (error != null)
                        {
                            reply.Error(2812, 16, error);
                            reply.Done(TokenWriter.DoneToken, TokenWriter.DoneError, 0, 0);
                        }
                        else
                            _Runner.Execute(statement, parameters, reply, true);
                        break;
                    }
                case Attention:
                    reply.Done(TokenWriter.DoneToken, TokenWriter.DoneAttention, 0, 0);
                    break;
                case TransactionManager:
                    reply.Done(TokenWriter.DoneToken, 0, 0, 0);
                    break;
                default:
                    reply.Error(50000, 16, "Unsupported TDS message type " + type + ".");
                    reply.Done(TokenWriter.DoneToken, TokenWriter.DoneError, 0, 0);
                    break;
            }
            return reply.ToArray();
        }
    }
}
