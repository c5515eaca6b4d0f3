/*
 * Serializable data holder pairing an int bayRotate with an id_Pay string that starts empty.
 */
using System;

[Serializable]
public class BuyData
{
    public int bayRotate;
    public string id_Pay = string.Empty;
}
