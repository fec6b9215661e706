// Stand-in for the RDesk server that runs on each PC: answers RDeskClMgr's status query and its
// key exchange / authentication on TCP, and listens for Wake-on-LAN packets on UDP port 9.
// Written from what RDeskClMgr sends and reads; it is not the real server.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using RDeskType;

namespace RDeskServer
{
	class Program
	{
		static string bindAddress = "127.0.0.1";
		static int port = 50100;
		static string password = "";
		static string logonUser = "";
		static string macAddress = "";
		static string version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
		static string answer = "yes";

		// 認証に成功したクライアント（接続中として状態に返す）
		static readonly object connLock = new object();
		static string connectIP = null;
		static int connectPort = 0;
		static string connectUser = null;
		static DateTime connectTime;

		static int Main(string[] args)
		{
			for (int ii = 0; ii + 1 < args.Length; ii += 2)
			{
				switch (args[ii])
				{
					case "--bind": bindAddress = args[ii + 1]; break;
					case "--port": port = Convert.ToInt32(args[ii + 1]); break;
					case "--password": password = args[ii + 1]; break;
					case "--user": logonUser = args[ii + 1]; break;
					case "--mac": macAddress = args[ii + 1]; break;
					case "--version": version = args[ii + 1]; break;
					case "--answer": answer = args[ii + 1]; break;
					default: Console.Error.WriteLine("unknown option " + args[ii]); return 2;
				}
			}

			TcpListener listener = new TcpListener(IPAddress.Parse(bindAddress), port);
			listener.Start();
			Thread udp = new Thread(WakeOnLanListener);
			udp.IsBackground = true;
			udp.Start();
			Log("listening on " + bindAddress + ":" + port + " version " + version);

			while (true)
			{
				Socket socket = listener.AcceptSocket();
				socket.ReceiveTimeout = 10000;
				Thread th = new Thread(Session);
				th.IsBackground = true;
				th.Start(socket);
			}
		}

		static void Log(string msg)
		{
			Console.WriteLine("[RDeskServer " + bindAddress + "] " + msg);
		}

		static void Session(object arg)
		{
			Socket socket = (Socket)arg;
			IPEndPoint remote = (IPEndPoint)socket.RemoteEndPoint;
			try
			{
				byte[] data = ReadRequest(socket);
				if (data.Length == 0)
				{
					StatusSession(socket);
				}
				else
				{
					AuthSession(socket, remote, data);
				}
			}
			catch (Exception ex)
			{
				Log("session from " + remote + " failed: " + ex.Message);
			}
			finally
			{
				socket.Close();
			}
		}

		static void StatusSession(Socket socket)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter w = new BinaryWriter(ms);
			WriteString(w, version);
			WriteString(w, logonUser);
			WriteString(w, macAddress);
			string state;
			lock (connLock)
			{
				w.Write(connectIP == null ? 0 : 1);
				state = "free";
				if (connectIP != null)
				{
					WriteString(w, connectIP);
					w.Write(connectPort);
					WriteString(w, connectUser);
					w.Write(connectTime.Year);
					w.Write(connectTime.Month);
					w.Write(connectTime.Day);
					w.Write(connectTime.Hour);
					w.Write(connectTime.Minute);
					w.Write(connectTime.Second);
					state = "in use by " + connectIP + " (" + connectUser + ")";
				}
			}
			w.Flush();
			SendResponse(socket, ms.ToArray());
			ReadRequest(socket);
			Log("status: version " + version + ", user '" + logonUser + "', MAC '" + macAddress + "', " + state);
		}

		static void AuthSession(Socket socket, IPEndPoint remote, byte[] keyRequest)
		{
			// 固定鍵で暗号化された要求を確かめ、新しい鍵（24バイト）と初期化値（8バイト）を返す
			byte[] probe = new byte[keyRequest.Length - 4];
			Array.Copy(keyRequest, 4, probe, 0, probe.Length);
			Crypt(probe, RDESK_STATIC_KEY.KEY, RDESK_STATIC_KEY.IV, false);
			byte[] keyData = new byte[32];
			new RNGCryptoServiceProvider().GetBytes(keyData);
			byte[] dKey = new byte[24];
			byte[] dIV = new byte[8];
			Array.Copy(keyData, 0, dKey, 0, 24);
			Array.Copy(keyData, 24, dIV, 0, 8);
			SendResponse(socket, Crypt(keyData, RDESK_STATIC_KEY.KEY, RDESK_STATIC_KEY.IV, true));

			// ユーザー、パスワードのハッシュ、確認メッセージ
			BinaryReader r = new BinaryReader(new MemoryStream(Crypt(ReadRequest(socket), dKey, dIV, false)));
			string user = Encoding.Unicode.GetString(r.ReadBytes(r.ReadInt32()));
			byte[] passHash = r.ReadBytes(r.ReadInt32());
			string message = Encoding.Unicode.GetString(r.ReadBytes(r.ReadInt32()));

			byte[] expected = new SHA512Managed().ComputeHash(Encoding.Unicode.GetBytes(password));
			int result = 0;
			if (Convert.ToBase64String(passHash) != Convert.ToBase64String(expected))
			{
				result = 99;
			}
			else if (message.Length > 0 && logonUser.Length == 0)
			{
				result = 102;
			}
			else if (message.Length > 0 && answer == "no")
			{
				result = 100;
			}
			else if (message.Length > 0 && answer == "none")
			{
				result = 101;
			}
			SendResponse(socket, BitConverter.GetBytes(result));
			ReadRequest(socket);

			if (result == 0)
			{
				lock (connLock)
				{
					connectIP = remote.Address.ToString();
					connectPort = remote.Port;
					connectUser = user;
					connectTime = DateTime.Now;
				}
			}
			Log("auth from " + remote + ": user '" + user + "', message '" + message + "' -> " + result);
		}

		static void WakeOnLanListener()
		{
			try
			{
				UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Parse(bindAddress), 9));
				string own = macAddress.Replace(":", "").Replace("-", "").ToUpper();
				while (true)
				{
					IPEndPoint from = null;
					byte[] packet = udp.Receive(ref from);
					string mac = packet.Length >= 12 ? BitConverter.ToString(packet, 6, 6).Replace("-", "") : "";
					Log("wake-on-lan packet from " + from + " for MAC " + mac + (mac == own ? " (own)" : " (not own)"));
				}
			}
			catch (Exception ex)
			{
				Log("wake-on-lan listener stopped: " + ex.Message);
			}
		}

		static void WriteString(BinaryWriter w, string s)
		{
			byte[] b = Encoding.Unicode.GetBytes(s ?? "");
			w.Write(b.Length);
			w.Write(b);
		}

		static byte[] Crypt(byte[] data, byte[] key, byte[] iv, bool encrypt)
		{
			TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider();
			ICryptoTransform t = encrypt ? des.CreateEncryptor(key, iv) : des.CreateDecryptor(key, iv);
			return t.TransformFinalBlock(data, 0, data.Length);
		}

		static byte[] ReadRequest(Socket socket)
		{
			byte[] header = ReadExact(socket, Marshal.SizeOf(typeof(RDESK_NET_REQUEST)));
			GCHandle h = GCHandle.Alloc(header, GCHandleType.Pinned);
			RDESK_NET_REQUEST request = (RDESK_NET_REQUEST)Marshal.PtrToStructure(h.AddrOfPinnedObject(), typeof(RDESK_NET_REQUEST));
			h.Free();
			return ReadExact(socket, request.dataSize);
		}

		static void SendResponse(Socket socket, byte[] data)
		{
			RDESK_NET_RESPONSE response = new RDESK_NET_RESPONSE();
			response.dataSize = data.Length;
			byte[] header = new byte[Marshal.SizeOf(typeof(RDESK_NET_RESPONSE))];
			GCHandle h = GCHandle.Alloc(header, GCHandleType.Pinned);
			Marshal.StructureToPtr(response, h.AddrOfPinnedObject(), false);
			h.Free();
			socket.Send(header);
			socket.Send(data);
		}

		static byte[] ReadExact(Socket socket, int size)
		{
			byte[] buffer = new byte[size];
			int got = 0;
			while (got < size)
			{
				int n = socket.Receive(buffer, got, size - got, SocketFlags.None);
				if (n <= 0)
				{
					throw new IOException("connection closed");
				}
				got += n;
			}
			return buffer;
		}
	}
}
