/*
 * Holds a contributor's first and last name as public fields on a Unity component.
 */
using UnityEngine;

public class Contributor : MonoBehaviour
{
    public string firstName;
    public string lastName;
}
