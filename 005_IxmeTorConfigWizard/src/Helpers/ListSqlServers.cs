/*
 * Finds SQL Server instances by broadcasting a one-byte request to UDP port 1434 and parsing each
 * reply into a "server\instance" string. The strings go into a static list that SqlServers
 * returns. SqlServers runs the search only while that list is null or empty, so a non-empty result
 * is reused by later calls.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace IxmeTor.ConfigWizard.Helpers
{
	public class ListSqlServers
	{
		static ArrayList servers;
		
		public static void SeekServers()
		{
			Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
			socket.EnableBroadcast = true;
			// The first reply may take up to ten seconds to arrive.
			socket.ReceiveTimeout = 10000;
			try {
				byte[] pingBytes = new byte[] { 2 };
				IPEndPoint iep = new IPEndPoint(IPAddress.Broadcast, 1434);
				socket.SendTo(pingBytes, iep);
				int received = 0;
				byte[] data = new byte[65536];
				do {
					received = socket.Receive(data);
					// Bytes 1 and 2 of a reply give the length of the text that starts at byte 3.
					string message = Encoding.ASCII.GetString(data, 3, BitConverter.ToUInt16(data, 1));
					int end, start = 0;
					do {
						// Each instance record in the text ends with ";;".
						end = message.IndexOf(";;", start);
						if (end >= start) {
							Parse(message.Substring(start, end - start));
							start = end + 2;
						}
					}
					while (end >= 0);
					// After the first reply the wait drops to 300 ms. The loop ends when Receive
					// times out and throws, and the empty catch absorbs that.
					socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 300);
				}
				while (received != 0);
			}
			catch {
			}
			finally {
				socket.Close();
			}
		}
		
		public static ArrayList SqlServers
		{
			get {
				if (servers == null || servers.Count == 0) {
					if (servers == null)
						servers = new ArrayList();
					SeekServers();
				}
				return servers;
			}
		}
		
		static void Parse(string message)
		{
			if (servers == null)
				servers = new ArrayList();
			if (!string.IsNullOrEmpty(message)) {
				string[] properties = message.Split(';');
				string serverName = string.Empty, instanceName = string.Empty;
				// Fields come as name;value pairs. The loop stops once one new name has been
				// added.
				for (int i = 0; i < properties.Length; i = i + 2) {
					switch (properties[i].ToLower()) {
						case "servername":
							serverName = properties[i + 1];
							break;
						case "instancename":
							instanceName = properties[i + 1];
							break;
						default:
							break;
					}
					if(!string.IsNullOrEmpty(serverName) && !string.IsNullOrEmpty(instanceName)) {
						// The default instance maps to the bare server name: "HOST" with
						// "MSSQLSERVER" gives "HOST\", which is trimmed to "HOST". "HOST" with
						// "SQLEXPRESS" gives "HOST\SQLEXPRESS".
						string s = string.Format("{0}\\{1}", serverName, instanceName == "MSSQLSERVER" ? string.Empty : instanceName).Trim('\\');
						if (!servers.Contains(s)) {
							servers.Add(s);
							break;
						}
					}
				}
			}
		}
	}
}
