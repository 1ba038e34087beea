/*
 * Caches the scene's first ArmoryManager when Initialise runs; the getter returns null before
 * that.
 */
using UnityEngine;

public static class ObjectFinder
{
    static ArmoryManager armoryManager;

    public static void Initialise()
    {
        armoryManager = Object.FindObjectOfType<ArmoryManager>();
    }

    public static ArmoryManager GetArmorymanager()
    {
        return armoryManager;
    }
}
