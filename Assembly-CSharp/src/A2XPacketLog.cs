/*
 * Gives packet logging its own static log list by closing LogTool over this type.
 */
using UnityEngine;

class A2XPacketLog : LogTool<A2XPacketLog>
{
}
