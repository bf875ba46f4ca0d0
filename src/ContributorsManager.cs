/*
 * Keeps a Unity-serialized list of Contributor components, starting out empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class ContributorsManager : MonoBehaviour
{
    public List<Contributor> contributors = new List<Contributor>();
}
