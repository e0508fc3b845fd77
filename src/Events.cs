/*
 * Declares a label enum, an event record with status flags, and its int-returning delegate type.
 */
using UnityEngine;

public enum E_TABLE_LABEL
{
    E_SAMPLE_001,
}

public struct Events
{
    public int No;
    public eventfunc Func;
    public bool Exec;
    public bool Done;
    public string EventID;
    public bool Loop;
}

public delegate int eventfunc();
