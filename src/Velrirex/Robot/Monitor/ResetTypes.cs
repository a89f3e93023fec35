/*
 * Combinable reset flags; All sums Data, Config and Jobs into 1+2+4=7.
 */
using System;

namespace Velrirex.Robot.Monitor;

[Flags]
public enum ResetTypes
{
    None = 0,
    Data = 1,
    Config = 2,
    Jobs = 4,
    All = Data + Config + Jobs
}
