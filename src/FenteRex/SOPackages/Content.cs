/*
 * Empty ScriptableObject base type for the entries a Container lists.
 */
using UnityEngine;

namespace FenteRex.SOPackages
{
    public class Content : ScriptableObject
    {
    }
}
