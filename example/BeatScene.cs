using UnityEngine;

public static class BeatScene
{
    public static void Register()
    {
    }
}
