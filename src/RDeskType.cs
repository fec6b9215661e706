/*
 * Wire types for talking to the server. Each request is a command plus a byte count, each response
 * is a byte count, and that many data bytes follow either header.
 */
using System;
using System.Runtime.InteropServices;

namespace RDeskType
{
	/// <summary>
	/// RDeskサーバーとの通信コマンド
	/// </summary>
	public enum RDESK_NET_COMMAND : int
	{
		REQUEST = 0
	}

	/// <summary>
	/// 要求ヘッダ（この後に dataSize バイトのデータが続く）
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public class RDESK_NET_REQUEST
	{
		public RDESK_NET_COMMAND command;
		public int dataSize;
	}

	/// <summary>
	/// 応答ヘッダ（この後に dataSize バイトのデータが続く）
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public class RDESK_NET_RESPONSE
	{
		public int dataSize;
	}

	/// <summary>
	/// 鍵交換に使う固定鍵（TripleDES 24バイト）と初期化値（8バイト）
	/// </summary>
	public static class RDESK_STATIC_KEY
	{
		/// <summary>
		/// 24 bytes is the TripleDES key length and 8 bytes is its block size, which the IV must
		/// match.
		/// </summary>
		public static readonly byte[] KEY = new byte[24] {
			0x52, 0x44, 0x65, 0x73, 0x6B, 0x43, 0x6C, 0x4D,
			0x3A, 0x91, 0x0C, 0xE7, 0x25, 0xB8, 0x6F, 0x14,
			0xC3, 0x5E, 0x08, 0xA9, 0x77, 0xD2, 0x1B, 0x64 };
		public static readonly byte[] IV = new byte[8] {
			0x4B, 0x65, 0x79, 0x49, 0x56, 0x30, 0x31, 0x21 };
	}
}
