/*
 * Content entry that carries a single integer value.
 */
using FenteRex.SOPackages;
using UnityEngine;

public class DataValue : Content
{
    public int dataValue;
}
