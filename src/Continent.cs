/*
 * Serializable data holder pairing an integer id with a name.
 */
using System;

using UnityEngine;

[Serializable]
public class Continent
{
    public int id;
    public string name;

    public Continent()
    {
    }

    public Continent(int i, string n)
    {
        id = i;
        name = n;
    }
}
