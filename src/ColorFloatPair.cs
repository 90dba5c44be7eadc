/*
 * Serializable pairing of a float with a Color, both set by the constructor.
 */
using System;

using UnityEngine;


[Serializable]
public class ColorFloatPair
{
    public float f;
    public Color c;

    public ColorFloatPair(float f, Color c)
    {
        this.f = f;
        this.c = c;
    }
}
