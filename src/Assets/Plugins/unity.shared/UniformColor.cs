/*
 * Uniform colour choices, marked Serializable; none is the default value.
 */
using System;

[Serializable]
public enum UniformColor
{
    none,
    black,
    white,
    red,
    green,
    blue,
    yellow
}
