using System;
using System.Net.Sockets;

namespace RDesk
{
	/// <summary>
	/// Wake-on-LAN のマジックパケット送信用 UDP クライアント
	/// </summary>
	public class WOLClass : UdpClient
	{
		public WOLClass() : base()
		{
		}

		// ブロードキャストでの送信を許可する
		public void SetBroadcastMode()
		{
			this.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1);
		}
	}
}
