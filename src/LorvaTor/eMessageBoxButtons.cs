/*
 * Bit flags for message box buttons that can be combined, so Yes | No is 24.
 */
using System;

namespace LorvaTor
{
    [Flags]
    public enum eMessageBoxButtons
    {
        None = 1,
        All = 2,
        Ok = 4,
        Yes = 8,
        No = 16,
        Next = 32
    }
}
