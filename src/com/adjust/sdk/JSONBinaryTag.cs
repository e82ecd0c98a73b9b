/*
 * Tag values are fixed explicitly at 1 to 7, Array through FloatValue, so 0 matches no member.
 */
using System;

#region Additional namespaces


#endregion Additional namespaces

namespace com.adjust.sdk
{
    public enum JSONBinaryTag
    {
        Array = 1,
        Class = 2,
        Value = 3,
        IntValue = 4,
        DoubleValue = 5,
        BoolValue = 6,
        FloatValue = 7
    }
}
