// Stand-in for the Bdev.Net.Dns client library: a small DNS client over UDP (RFC 1035) that reads MX answers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Bdev.Net.Dns
{
	public enum DnsType { MX = 15 }

	public enum DnsClass { IN = 1 }

	public class Question
	{
		internal readonly string Domain;
		internal readonly DnsType Type;
		internal readonly DnsClass Class;

		public Question(string domain, DnsType type, DnsClass dnsClass)
		{
			Domain = domain.TrimEnd('.');
			Type = type;
			Class = dnsClass;
		}
	}

	public class Request
	{
		readonly List<Question> questions = new List<Question>();

		public void AddQuestion(Question question) { questions.Add(question); }

		// Header (id, recursion desired, question count), then each question: labels, type, class.
		internal byte[] GetMessage(ushort id)
		{
			var m = new List<byte> { (byte)(id >> 8), (byte)id, 1, 0, (byte)(questions.Count >> 8), (byte)questions.Count, 0, 0, 0, 0, 0, 0 };
			foreach (var q in questions)
			{
				foreach (var label in q.Domain.Split('.'))
				{
					var bytes = Encoding.ASCII.GetBytes(label);
					m.Add((byte)bytes.Length);
					m.AddRange(bytes);
				}
				m.AddRange(new byte[] { 0, 0, (byte)q.Type, 0, (byte)q.Class });
			}
			return m.ToArray();
		}
	}

	public class MXRecord
	{
		public int Preference { get; private set; }
		public string DomainName { get; private set; }

		internal MXRecord(int preference, string domainName) { Preference = preference; DomainName = domainName; }
	}

	public class Answer
	{
		// The answer's data when it is of a type read here (MX), else null.
		public MXRecord Record { get; private set; }

		internal Answer(MXRecord record) { Record = record; }
	}

	public class Response
	{
		public Answer[] Answers { get; private set; }

		internal Response(byte[] m)
		{
			int pos = 12;
			for (int i = U16(m, 4); i > 0; i--)
			{
				ReadName(m, ref pos);
				pos += 4;
			}
			Answers = new Answer[U16(m, 6)];
			for (int i = 0; i < Answers.Length; i++)
			{
				ReadName(m, ref pos);
				int type = U16(m, pos), length = U16(m, pos + 8);
				pos += 10;
				int data = pos + 2;
				Answers[i] = new Answer(type == (int)DnsType.MX ? new MXRecord(U16(m, pos), ReadName(m, ref data)) : null);
				pos += length;
			}
		}

		internal static int U16(byte[] m, int pos) { return m[pos] << 8 | m[pos + 1]; }

		// A name is labels ended by a zero byte, or ended by a pointer (two bytes 11xxxxxx) to a name earlier in the message.
		static string ReadName(byte[] m, ref int pos)
		{
			var name = new StringBuilder();
			int p = pos;
			bool jumped = false;
			while (m[p] != 0)
			{
				if ((m[p] & 0xC0) == 0xC0)
				{
					if (!jumped) pos = p + 2;
					jumped = true;
					p = U16(m, p) & 0x3FFF;
					continue;
				}
				if (name.Length > 0) name.Append('.');
				name.Append(Encoding.ASCII.GetString(m, p + 1, m[p]));
				p += m[p] + 1;
			}
			if (!jumped) pos = p + 1;
			return name.ToString();
		}
	}

	public static class Resolver
	{
		// The server's UDP port; tests point it at a local server.
		public static int Port = 53;

		const int Attempts = 2, TimeoutMilliseconds = 1000;

		public static Response Lookup(Request request, IPAddress dnsServer)
		{
			var id = (ushort)new Random().Next(0x10000);
			var message = request.GetMessage(id);
			var server = new IPEndPoint(dnsServer, Port);
			using (var udp = new UdpClient(dnsServer.AddressFamily))
			{
				udp.Client.ReceiveTimeout = TimeoutMilliseconds;
				for (int attempt = 0; attempt < Attempts; attempt++)
				{
					udp.Send(message, message.Length, server);
					try
					{
						while (true)
						{
							var from = new IPEndPoint(IPAddress.Any, 0);
							var reply = udp.Receive(ref from);
							if (reply.Length >= 12 && Response.U16(reply, 0) == id && (reply[2] & 0x80) != 0) return new Response(reply);
						}
					}
					catch (SocketException e) when (e.SocketErrorCode == SocketError.TimedOut) { }
				}
			}
			throw new IOException("No response from DNS server " + server);
		}
	}
}
