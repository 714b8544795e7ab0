/*
 * Enums for wrap modes, event kinds and camera shake styles; unnumbered members count up from the
 * previous value.
 */
using UnityEngine;

namespace Xft
{
public enum WRAP_TYPE
{
    CLAMP = 0,
    LOOP = 1,
    REVERSE = 2
}

public enum XEventType
{
    CameraShake = 0,
    Sound,
    Light,
    CameraEffect,
    TimeScale,

}

public enum XCameraShakeType
{
    Spring=0,
    Curve=1
}

}
