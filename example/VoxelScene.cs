using System.Linq;
using UnityEngine;
using VoxelDraw;

/// <summary>
/// The "voxel" scene does the editor's part: it makes a model, draws with symmetry, merges, removes and
/// colours voxels, moves the pivot, rebuilds and prints the model. In play mode the model's Start then
/// removes the editor component, as Unity does; the built mesh stays.
/// </summary>
public static class VoxelScene
{
    public static void Register()
    {
        Host.RegisterScene("voxel", Build);
    }

    /// <summary>A selection of cells, as the editor's select tool hands it over.</summary>
    public static VoxelData Selection(Color32 color, params IntVector3[] cells)
    {
        VoxelData data = ScriptableObject.CreateInstance<VoxelData>();
        foreach (IntVector3 cell in cells) data.SetVoxel(cell, color);
        return data;
    }

    static void Build()
    {
        VoxelModel model = VoxelModel.CreateNewModel("Model", Vector3.zero, Quaternion.identity, Vector3.one);
        model.StartEditing(new Material(Shader.Find("Transparent/Diffuse")));

        model.xSymmetry = true;
        for (int x = 0; x < 3; x++) model.SetVoxel(new Vector3(x + 0.5f, 0.5f, 0.5f), model.drawColor);
        Debug.Log("Drawn with x symmetry: " + model.Data.Count() + " voxels");

        VoxelModel other = VoxelModel.CreateNewModel("Other", Vector3.up, Quaternion.identity, Vector3.one);
        other.SetVoxel(new IntVector3(0, 0, 0), Color.red);
        model.Merge(other);
        Object.DestroyImmediate(other.gameObject);
        model.Merge(Selection(Color.green, new IntVector3(1, 1, 0)));
        Debug.Log("Merged a model and a selection: " + model.Data.Count() + " voxels");

        model.Remove(Selection(Color.white, new IntVector3(2, 0, 0)));
        model.ColorVoxels(Selection(Color.white, new IntVector3(0, 0, 0)), Color.blue);
        Debug.Log("Removed and coloured a selection: " + model.Data.Count() + " voxels");

        model.SetPivot(new Vector3(0f, 0f, 0.5f));
        model.Rebuild();
        Debug.Log("Pivot moved, offset " + model.Offset + "; editing mesh: " + Mesh(model).vertexCount + " vertices");

        model.StopEditing();
        Debug.Log("Model: " + model.Data.Count() + " voxels; mesh: " + Mesh(model).vertexCount + " vertices, bounds "
            + Mesh(model).bounds.min + " to " + Mesh(model).bounds.max);
        model.VoxelSize = 0.5f;
        Debug.Log("Voxel size 0.5: bounds " + Mesh(model).bounds.min + " to " + Mesh(model).bounds.max);
    }

    static Mesh Mesh(VoxelModel model)
    {
        return model.GetComponent<MeshFilter>().sharedMesh;
    }
}
