/*
 * Static fields hold box-entry values shared process-wide; nothing here resets them.
 */
using UnityEngine;
using System ;

namespace Eldeto.Common
{
    public static class BoxData_Enter
    {
        public static int boxNumber;
        public static EM_NNRuleID ruleId;
        public static UInt16 roomId;
        public static UInt32 deskId;
    }

}
