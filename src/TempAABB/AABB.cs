/*
 * Combinable bit flags; None is zero, meaning no flag set.
 */
using System;

namespace TempAABB
{
    [Flags]
    public enum AABB
    {
        None = 0,
        TestingPlayer = 1 << 0,
        IAP = 1 << 1,
        Subscription = 1 << 2
    }
}
