/*
 * Keeps users keyed by ID; SetupAUser creates the dictionary if it is null, and Dictionary.Add
 * throws on a duplicate ID.
 */
using System.Collections.Generic;
using UnityEngine;

public class UserManager : MonoBehaviour
{
    //UserID | User
    public Dictionary<int, User> Users;

    public UserManager(int userCount)
    {
        Users = new Dictionary<int, User>();
    }

    public void SetupAUser(int UserID, User user)
    {
        if (Users == null) Users = new Dictionary<int, User>();
        Users.Add(UserID, user);
    }
    private void Start()
    {
    }

    private void Update()
    {
    }
}
