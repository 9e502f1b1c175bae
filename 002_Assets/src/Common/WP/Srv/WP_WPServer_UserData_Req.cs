/*
 * Packs a request for a user's data as the user ID followed by a reserved int, 8 bytes in all.
 */
namespace Eldeto.Common
{
	public class WPServer_UserData_Req : BasePacker
	{
		public const int _SIZE = 8;
		public uint dwUserId;
		public int iReserved;
		public WPServer_UserData_Req(uint userId, int res)
		{
			dwUserId = userId;
			iReserved = res;
		}
		protected override void packMsgBody()
		{
			packField(dwUserId);
			packField(iReserved);
		}
		public override string ToString()
		{
			return string.Format("{0}: {1}, {2}", base.ToString(), dwUserId, iReserved);
		}
	}
}
