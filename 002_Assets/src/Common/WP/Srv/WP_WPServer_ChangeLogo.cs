/*
 * Packs a request with a chosen logo index and decodes the server's reply, which echoes a logo
 * with a result code where zero means success.
 */
namespace Eldeto.Common
{
	public class WPServer_ChangeLogo : BasePacker
	{
		public const int _SIZE = 4;
		public int iLogo;
		public WPServer_ChangeLogo(int index)
		{
			iLogo = index;
		}
		protected override void packMsgBody()
		{
			packField(iLogo);
		}
		public override string ToString()
		{ 
			return string.Format("{0}: iLogo={1}", base.ToString(), iLogo); 
		}
	}
	public class WPServer_ChangeLogo_Resp : BasePacker
	{
		/// <summary>
		/// Result int plus logo int, 8 bytes.
		/// </summary>
		public const int _SIZE = 8;
		public int iResult;
		public int iLogo;
		protected override void unpackMsgBody()
		{
			unpackField(ref iResult);
			unpackField(ref iLogo);
		}
		public bool Success { get { return iResult == 0; } }
		public override string ToString()
		{
			return string.Format("{0}: iResult={1}({2}), iLogo={3}", base.ToString(), iResult, Success ? "v" : "x", iLogo);
		}
	}
}
