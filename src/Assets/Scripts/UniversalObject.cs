/*
 * Plain data holder pairing its own HDStatus with two indices and a sprite name.
 */
using System;
using UnityEngine;

public class UniversalObject
{
    public HDStatus stat = new HDStatus ();
    public int UniversalIndex;
    public int ImageIndex;
    public String SpriteName;
    
    public UniversalObject ()
    {
    }
}
