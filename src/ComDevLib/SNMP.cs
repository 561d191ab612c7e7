/*
 * Reads numeric values over SNMP. Check asks for each configured OID in turn with its own UDP
 * GetRequest, logs and skips any that fail, and then publishes all results as one array. Get
 * builds the request as BER by nesting Tlv calls, and parses the answer with Header, Skip and
 * Read, which move a shared position through the buffer. Only numeric answer types are accepted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace ComDevLib
{
    /// <summary>
    /// Polls the values of Sett.snmp_oid with SNMP v1 GetRequests (BER written here).
    /// </summary>
    public static class SNMP
    {
        const byte Integer = 0x02, OctetString = 0x04, Null = 0x05, ObjectId = 0x06, Sequence = 0x30;
        const byte GetRequest = 0xA0, Counter32 = 0x41, Gauge32 = 0x42, TimeTicks = 0x43;

        /// <summary>
        /// Holds one value per OID from the last Check, in snmp_oid order. An OID that failed
        /// leaves 0 in its place.
        /// </summary>
        public static int[] snmpCollection = new int[0];
        /// <summary>
        /// Incremented before each request, so every GetRequest carries a new id. The id in the
        /// answer is skipped and not compared.
        /// </summary>
        static int requestId;

        public static void Check()
        {
            Sett sett = Sett.getSettings;
            int[] values = new int[sett.snmp_oid.Length];
            for (int i = 0; i < values.Length; i++)
            {
                try
                {
                    values[i] = Get(sett.snmp_host, sett.snmp_port, sett.snmp_community, sett.snmp_oid[i]);
                }
                catch (Exception e)
                {
                    logs.addSting("SNMP " + sett.snmp_oid[i] + ": " + e.Message, 4);
                }
            }
            // The array is swapped in whole, so readers see either the previous set or the new
            // one, never a half-filled array.
            snmpCollection = values;
        }

        static int Get(string host, int port, string community, string oid)
        {
            // Builds message { version 0, which is SNMP v1, community, GetRequest { request-id,
            // error-status 0, error-index 0, varbinds { varbind { oid, NULL } } } }.
            byte[] request = Tlv(Sequence,
                Tlv(Integer, 0),
                Tlv(OctetString, Encoding.ASCII.GetBytes(community)),
                Tlv(GetRequest,
                    Tlv(Integer, ++requestId),
                    Tlv(Integer, 0),
                    Tlv(Integer, 0),
                    Tlv(Sequence, Tlv(Sequence, Tlv(ObjectId, Oid(oid)), Tlv(Null)))));

            byte[] answer;
            using (var udp = new UdpClient(AddressFamily.InterNetwork))
            {
                // Receive throws after 2 s without an answer, and Check logs that against this
                // OID.
                udp.Client.ReceiveTimeout = 2000;
                // First throws when the host has no IPv4 address, because the socket is IPv4 only.
                IPAddress address = Dns.GetHostAddresses(host).First(a => a.AddressFamily == AddressFamily.InterNetwork);
                udp.Send(request, request.Length, new IPEndPoint(address, port));
                IPEndPoint from = null;
                answer = udp.Receive(ref from);
            }

            // message { version, community, GetResponse { request-id, error-status, error-index, varbinds { varbind { name, value } } } }
            int pos = 0;
            Header(answer, ref pos, Sequence);
            Skip(answer, ref pos);
            Skip(answer, ref pos);
            // 0xA2 is the GetResponse tag.
            Header(answer, ref pos, 0xA2);
            Skip(answer, ref pos);
            int status = (int)Read(answer, ref pos, Integer);
            if (status != 0) throw new IOException("error-status " + status);
            Skip(answer, ref pos);
            Header(answer, ref pos, Sequence);
            Header(answer, ref pos, Sequence);
            Skip(answer, ref pos);
            // The tag is read here without moving pos, so Read checks it again against the same
            // value.
            byte type = answer[pos];
            if (type != Integer && type != Counter32 && type != Gauge32 && type != TimeTicks)
                throw new IOException("not a number: tag 0x" + type.ToString("X2"));
            // Counter32, Gauge32 and TimeTicks are read unsigned into a long. A Counter32 of
            // 0xFFFFFFFF gives 4294967295, which becomes -1 in the int cast.
            return (int)Read(answer, ref pos, type);
        }

        static byte[] Tlv(byte tag, params byte[][] parts)
        {
            byte[] content = parts.SelectMany(p => p).ToArray();
            var result = new List<byte> { tag };
            // Content under 128 bytes takes a one-byte length. Longer content takes 0x82 and two
            // length bytes, so 200 bytes give 82 00 C8 and content must stay under 65536 bytes.
            if (content.Length < 0x80) result.Add((byte)content.Length);
            else result.AddRange(new byte[] { 0x82, (byte)(content.Length >> 8), (byte)content.Length });
            result.AddRange(content);
            return result.ToArray();
        }

        // A non-negative INTEGER.
        static byte[] Tlv(byte tag, int value)
        {
            var bytes = new List<byte>();
            do
            {
                // Bytes are taken least significant first and put at the front. A 0 is prepended
                // when the top bit is set, so 200 gives 00 C8 and is not read as negative, while 5
                // gives 05.
                bytes.Insert(0, (byte)value);
                value >>= 8;
            } while (value != 0);
            if ((bytes[0] & 0x80) != 0) bytes.Insert(0, 0);
            return Tlv(tag, bytes.ToArray());
        }

        static byte[] Oid(string oid)
        {
            // A leading or trailing dot is tolerated. An empty or non-numeric arc makes uint.Parse
            // throw, and fewer than two arcs throws at arcs[1].
            uint[] arcs = oid.Trim('.').Split('.').Select(uint.Parse).ToArray();
            // The first two arcs share one byte as 40 × first + second, so 1.3 gives 43 (0x2B).
            var bytes = new List<byte> { (byte)(arcs[0] * 40 + arcs[1]) };
            foreach (uint arc in arcs.Skip(2))
            {
                var group = new List<byte> { (byte)(arc & 0x7F) };
                // Each later arc is written in base 128, high groups first, with the top bit set
                // on every byte but the last. For example, 2680 gives 0x94 0x78.
                for (uint rest = arc >> 7; rest != 0; rest >>= 7) group.Insert(0, (byte)(0x80 | (rest & 0x7F)));
                bytes.AddRange(group);
            }
            return bytes.ToArray();
        }

        // Reads a tag and length at pos and leaves pos at the start of the content.
        static int Header(byte[] data, ref int pos, byte tag)
        {
            if (data[pos] != tag) throw new IOException("unexpected tag 0x" + data[pos].ToString("X2"));
            pos++;
            int length = data[pos++];
            if (length >= 0x80)
            {
                int count = length & 0x7F;
                length = 0;
                // In the long form the low bits give the number of length bytes: 82 01 2C means
                // two bytes, 0x012C = 300.
                for (int i = 0; i < count; i++) length = length << 8 | data[pos++];
            }
            return length;
        }

        static void Skip(byte[] data, ref int pos)
        {
            // The current tag is passed as the expected one, so Header never rejects it.
            int length = Header(data, ref pos, data[pos]);
            pos += length;
        }

        static long Read(byte[] data, ref int pos, byte tag)
        {
            int length = Header(data, ref pos, tag);
            // Only INTEGER is sign-extended: starting from -1 when the first content byte has its
            // top bit set, INTEGER FF gives -1, while Counter32 FF gives 255.
            long value = tag == Integer && (data[pos] & 0x80) != 0 ? -1 : 0;
            for (int i = 0; i < length; i++) value = value << 8 | data[pos++];
            return value;
        }
    }
}
