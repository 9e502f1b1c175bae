/*
 * Declares the delegate that handles a message acknowledgement with its ids and ArrayList payload.
 */
using System.Collections;
using Eldeto.Common;

namespace Eldeto.Common
{
	public delegate bool AckMsgHandler(bool success,Pub.TMsgIds ids,ArrayList ary);
}
