/*
 * Serializable four-value enum, None through InOut, that Unity can store in serialized fields.
 */
using System;
using UnityEngine;

[Serializable]
public enum EaseType
{
    None,

    In,

    Out,

    InOut
}
