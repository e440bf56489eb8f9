/*
 * Bit-mask helpers on int flags. TestFlag is true when any bit of flag is set, and callers must
 * keep the mask that SetFlag or ClearFlag returns.
 */
using UnityEngine;

namespace SimpleAI
{
public static class FlagUtils
    {
        public static bool TestFlag(int flags, int flag)
        {
            if ((flags & flag) == 0) {
                return false;
            } else {
                return true;
            }
        }

        public static int SetFlag(int flags, int flag) {
            return flags |= flag;
        }

        public static int ClearFlag(int flags, int flag) {
            return flags &= (~flag);
        }
    }
}
