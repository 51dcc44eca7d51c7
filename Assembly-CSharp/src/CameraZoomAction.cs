/*
 * Declares two enums, a camera zoom mode and an HP mode, each with None as zero.
 */
using UnityEngine;

public enum CameraZoom
{
    None = 0,
    In,
    Out,
    Origin,
}

public enum RefuelHP
{
    None = 0,
    Retain,                     
    Full,
}
