/*
 * Lets a field use either an inline constant or a shared FloatVariable asset, chosen by
 * UseConstant.
 */
using System;

[Serializable]
public class FloatReference
{
    public bool UseConstant = true;
    public float ConstantValue;
    public FloatVariable Variable;

    public float Value
    {
        get { return UseConstant ? ConstantValue : Variable.Value; }
    }
}
