/*
 * Serializable record holding a user level's ID, name, owner and thumbnail.
 */
using System;
using UnityEngine;

[Serializable]
public class a_userLevelDetails
{
    public int lID;
    public string lName;
    public string lOwner;
    public Texture2D lThumbnail;
    public a_userLevelDetails()
    {
    }
}
