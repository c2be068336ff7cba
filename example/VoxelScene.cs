using UnityEngine;

public static class VoxelScene
{
    public static void Register()
    {
    }
}
