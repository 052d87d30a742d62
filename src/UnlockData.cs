/*
 * Holds six integer unlock values in static fields for the life of the program, exposed through
 * plain get and set properties with no checks and no saving.
 */
using UnityEngine;

public static class UnlockData {

    /// <summary>
    /// Static int fields start at 0 each time the program starts, so every unlock reads 0 until
    /// something sets it.
    /// </summary>
    static int unlock100;
    static int unlock200;
    static int unlock300;
    static int unlock400;
    static int unlock500;
    static int unlock600;

    public static int Unlock100
    {
        get { return unlock100; }
        set { unlock100 = value; }
    }

    public static int Unlock200
    {
        get { return unlock200; }
        set { unlock200 = value; }
    }

    public static int Unlock300
    {
        get { return unlock300; }
        set { unlock300 = value; }
    }

    public static int Unlock400
    {
        get { return unlock400; }
        set { unlock400 = value; }
    }

    public static int Unlock500
    {
        get { return unlock500; }
        set { unlock500 = value; }
    }

    public static int Unlock600
    {
        get { return unlock600; }
        set { unlock600 = value; }
    }

}
