/*
 * Flag modifiers that combine bitwise, so Ctrl with Shift yields value 6.
 */
using System;

namespace Velrirex.Robot.Monitor.Libs;

[Flags]
internal enum KeyModifier
{
    None = 0,
    Alt = 1,
    Ctrl = 2,
    Shift = 4,
    Win = 8,
    NoRepeat = 0x4000
}
