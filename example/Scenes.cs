using UnityEngine;

/// <summary>The scenes of the four programs, registered with the host as Unity's build settings would list them.</summary>
public static class Scenes
{
    public static void Register()
    {
        WavesScene.Register();
        SkateScene.Register();
        BeatScene.Register();
        VoxelScene.Register();
    }

    /// <summary>The scene that each program starts in.</summary>
    public static string StartScene(string program)
    {
        switch (program)
        {
            case "waves": return "waves";
            case "skate": return "menu";
            case "beat": return "beat";
            case "voxel": return "voxel";
            default: return null;
        }
    }
}
