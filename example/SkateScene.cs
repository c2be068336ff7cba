using UnityEngine;

public static class SkateScene
{
    public static void Register()
    {
        SkateMenu.Register();
    }
}
