/*
 * Gathers networking helpers: mapping the Unity runtime to the Thrift Platform value, and
 * converting floats to and from integers scaled by 1000. It also checks an email address by asking
 * the domain's mail servers over SMTP whether they accept the recipient, without sending a
 * message. ValidateEmail drives the check, DnsGetMxEntries supplies the server names, and
 * WriteLine and ReadStatusCode carry each command and reply. Lookup and connection failures lean
 * toward accepting the address.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.IO;
using EVTELIX.Network.Thrift.Model;
using Bdev.Net.Dns;

namespace EVTELIX.Network {
    public static class Util {

		/// <summary>
		/// The Unity editor and any platform not listed throw, so callers there must handle
		/// InvalidOperationException.
		/// </summary>
		public static Platform Platform {
			get {
                switch (Application.platform)
                {
                    case RuntimePlatform.Android:
                        return Platform.ANDROID;
                    case RuntimePlatform.IPhonePlayer:
                        return Platform.IOS;
                    case RuntimePlatform.LinuxPlayer:
                    case RuntimePlatform.OSXPlayer:
                    case RuntimePlatform.WindowsPlayer:
                        return Platform.STANDALONE;
                    default:
                        throw new InvalidOperationException("Unknown platform.");
                }
			}
		}

		/// <summary>
		/// Scales by 1000 and truncates toward zero, e.g. 2.5f gives 2500 and -0.0019f gives -1.
		/// ToFloat reverses it, so 1500 gives 1.5f.
		/// </summary>
		public static int ToInt(float f)
		{
			return (int)(f * 1000);
		}

		public static float ToFloat(this int i)
		{
			return i / 1000.0f;
		}

        /// <summary>
        /// The SMTP codes checked are 220 for the greeting, 250 for HELO, MAIL FROM and RCPT TO,
        /// and 450 for a greylisted recipient, which is treated as valid.
        /// </summary>
        private const int TcpSocketDefaultTimeoutMilliseconds = 40000;
        private const int TcpRadiusSmtpProtocolSendGreetingStatusCode = 220;
        private const int TcpRadiusSmtpProtocolSayHeloStatusCode = 250;
        private const int TcpRadiusSmtpProtocolSenderDetailsStatusCode = 250;
        private const int TcpRadiusSmtpProtocolReceiverDetailsStatusCode = 250;
        private const int TcpRadiusSmtpProtocolReceiverCheckStatusCode = 250;
        private const int TcpRadiusSmtpProtocolReceiverGreyListedStatusCode = 450;
        public static string DnsServer = "8.8.8.8"; // asked for the MX entries of an email's domain
        public static int SmtpPort = 25; // where the MX servers are asked

        // Validates an email address by performing a no-send MAIL request on the recipient's smtp server
        public static bool ValidateEmail(string email)
        {
            // Null or empty is invalid. The text is lowercased and trimmed, and any CR or LF is
            // rejected so the address cannot split the RCPT TO line into extra commands.
            if (String.IsNullOrEmpty(email))
            {
                return false;
            }
            email = email.ToLower().Trim();
            if (email.IndexOfAny(new[] { '\r', '\n' }) >= 0)
            {
                return false;
            }

            int atIndex = email.LastIndexOf('@');
            if (atIndex < 0)
            {
                return false;
            }

            List<string> recipientMxServers = DnsGetMxEntries(email.Substring(atIndex + 1, email.Length - atIndex - 1));
            // A null list means the DNS lookup itself failed, while an empty list means no MX
            // records came back. Only the second rejects the address.
            if (recipientMxServers == null)
            {
                return true; // 无法获取服务器列表测试，意味着可以用这个邮箱
            }
            if (recipientMxServers.Count == 0)
            {
                return false;
            }

            // Servers are tried in preference order, and the first one that answers decides the
            // result. A server that throws is logged and skipped; if every server throws, the
            // address is accepted.
            foreach (var recipientMxServer in recipientMxServers)
            {
                Debug.Log("ValidateEmail using {0}", recipientMxServer);
                try
                {
                    // Try to create a connection to the server (using SMTP default port 25)
                    using (TcpClient smtpTcpClient = new TcpClient())
                    {
                        // The 40-second send and receive timeouts bound each blocking read and
                        // write, so a silent server cannot stall the check indefinitely.
                        smtpTcpClient.NoDelay = true;
                        smtpTcpClient.ReceiveTimeout = TcpSocketDefaultTimeoutMilliseconds;
                        smtpTcpClient.SendTimeout = TcpSocketDefaultTimeoutMilliseconds;

                        smtpTcpClient.Connect(recipientMxServer, SmtpPort);

                        using (NetworkStream smtpNetworkStream = smtpTcpClient.GetStream())
                        {
                            StreamReader smtpServerReader = new StreamReader(smtpNetworkStream); 
                            StreamWriter smtpServerWriter = new StreamWriter(smtpNetworkStream);

                            // 220
                            if (ReadStatusCode(smtpServerReader) != TcpRadiusSmtpProtocolSendGreetingStatusCode)
                            {
                                return true;
                            }

                            WriteLine(smtpServerWriter, "HELO verify-email.org");

                            // 250
                            if (ReadStatusCode(smtpServerReader) != TcpRadiusSmtpProtocolSayHeloStatusCode)
                            {
                                return true; // 有可达的服务器，并且拒绝了我们，第一个WriteLine被拒绝，则表示可以用这个邮箱
                            }

                            WriteLine(smtpServerWriter, "MAIL FROM: <check@verify-email.org>");

                            // 250
                            if (ReadStatusCode(smtpServerReader) != TcpRadiusSmtpProtocolSenderDetailsStatusCode)
                            {
                                return true; // 有可达的服务器，并且拒绝了我们，第二个WriteLine被拒绝，则表示可以用这个邮箱
                            }

                            // RSET and QUIT end the conversation; their replies are read and
                            // ignored. The recipient counts as valid for 250 or 450, including a
                            // 550 "sorry" reply, which ReadStatusCode rewrites to 450.
                            WriteLine(smtpServerWriter, "RCPT TO: <" + email + ">");                            
                            // 250,450
                            int statusCode = ReadStatusCode(smtpServerReader);
                            WriteLine(smtpServerWriter, "RSET");
                            ReadStatusCode(smtpServerReader);
                            WriteLine(smtpServerWriter, "QUIT");
                            ReadStatusCode(smtpServerReader);
                            return statusCode == TcpRadiusSmtpProtocolReceiverCheckStatusCode ||
                                    statusCode == TcpRadiusSmtpProtocolReceiverGreyListedStatusCode;
                        }
                    }
                }
                catch(Exception e)
                {
                    // Failed to check status, assume email is OK.
                    Debug.Log(e);
                }
            }
            return true;
        }

        /// <summary>
        /// Asks DnsServer for MX records; any exception is logged and turns into null. Non-MX
        /// answers are skipped, and names are sorted by ascending preference value, so the
        /// preferred server comes first.
        /// </summary>
        private static List<string> DnsGetMxEntries(string domain)
        {
            Response dnsResponse = null;
            try
            {
                Bdev.Net.Dns.Request  dnsRequest = new Bdev.Net.Dns.Request();
                dnsRequest.AddQuestion(new Question(domain, global::Bdev.Net.Dns.DnsType.MX, global::Bdev.Net.Dns.DnsClass.IN));
                dnsResponse = Bdev.Net.Dns.Resolver.Lookup(dnsRequest, IPAddress.Parse(DnsServer));
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
            if (dnsResponse == null)
            {
                return null;
            }
            List<MXRecord> recordList = new List<MXRecord>();
            foreach (var answer in dnsResponse.Answers)
            {
                MXRecord record = answer.Record as MXRecord;
                if (record != null)
                {
                    recordList.Add(record);
                }                
            }

            return recordList.OrderBy(t => t.Preference).Select(t => t.DomainName).ToList();
        }

        /// <summary>
        /// Flushes after every line so the command reaches the server before the caller blocks
        /// reading the reply.
        /// </summary>
        private static void WriteLine(StreamWriter writer, string line)
        {
            Debug.Log("ValidateEmail >> {0}", line);
            writer.WriteLine(line);
            writer.Flush();
        }

        /// <summary>
        /// Reads one SMTP reply, which may span lines like "250-first" … "250 last", and stops at
        /// the first line whose fourth character is not '-'. The code comes from the first line
        /// only: text that won't parse gives 0, and end of stream before any line gives -1. A line
        /// shorter than four characters throws, which ValidateEmail catches.
        /// </summary>
        private static int ReadStatusCode(StreamReader reader)
        {
            int statusCode = -1;
            string line = null;
            while ((line = reader.ReadLine()) != null)
            {
                Debug.Log("ValidateEmail << {0}", line);
                if (statusCode < 0)
                {                    
                    int.TryParse(line.Substring(0, 3), out statusCode);
                }
                if (statusCode == 550 && line.ToLower().Contains("sorry"))
                {
                    statusCode = TcpRadiusSmtpProtocolReceiverGreyListedStatusCode; // 550 with word sorry appears on iOS, replace as greylisted.
                }
                if (line[3] != '-')
                {
                    break;
                }
            }
            return statusCode;
        }
    }
}
