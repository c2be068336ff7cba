/*
 * Checks the VoxelDraw model: writing voxels with symmetry, merging models that differ in
 * position, rotation and voxel size, removing and recolouring voxels, moving the pivot, snapping
 * to the grid, building meshes with and without shared faces, and the range around a model.
 * NewModel makes a unit-scale model named Model. Cells turns a model's data into sorted x,y,z
 * keys, so whole contents compare as a single string. Each test starts from Play.Fresh, and only
 * the mesh test loads a scene.
 */
using System.Linq;
using UnityEngine;
using VoxelDraw;
using Xunit;

public class VoxelTests
{
    static VoxelModel NewModel(Vector3 position, Quaternion rotation)
    {
        return VoxelModel.CreateNewModel("Model", position, rotation, Vector3.one);
    }

    static string Cells(VoxelData data)
    {
        // Sorting by x, then y, then z gives an order that does not depend on how VoxelData keeps
        // its entries. For example, cells 4,1,0 and 0,1,0 print as "0,1,0 4,1,0".
        return string.Join(" ", data.Select(e => e.Key).OrderBy(p => p.x).ThenBy(p => p.y).ThenBy(p => p.z)
            .Select(p => p.x + "," + p.y + "," + p.z));
    }

    [Fact]
    public void DrawingWithSymmetryWritesTheMirroredVoxels()
    {
        Play.Fresh();
        VoxelModel model = NewModel(Vector3.zero, Quaternion.identity);
        model.xSymmetry = model.ySymmetry = model.zSymmetry = true;
        model.symCenter = new Vector3(2.5f, 0f, 0f);
        // The point 4.5, 1.5, 0.5 falls in cell 4,1,0. With all three axes mirrored, eight cells
        // are written, one for each choice of original or mirrored coordinate.
        model.SetVoxel(new Vector3(4.5f, 1.5f, 0.5f), Color.red);
        // x mirrors around voxel 2 (4 -> 0); y and z across the whole plane 0 (1 -> -2, 0 -> -1).
        Assert.Equal("0,-2,-1 0,-2,0 0,1,-1 0,1,0 4,-2,-1 4,-2,0 4,1,-1 4,1,0", Cells(model.Data));
    }

    [Fact]
    public void EditingMergesRemovesColoursAndMovesThePivot()
    {
        Play.Fresh();
        // This model sits one unit back on z, and other is at x 5, turned 90 degrees about y.
        // Merging brings other's cell 1,0,0 into this model's grid, where it is expected as
        // 5,0,-1.
        VoxelModel model = NewModel(new Vector3(0f, 0f, -1f), Quaternion.identity);
        VoxelModel other = NewModel(new Vector3(5f, 0f, 0f), Quaternion.Euler(0f, 90f, 0f));
        other.SetVoxel(new IntVector3(1, 0, 0), Color.red);
        model.Merge(other);
        VoxelModel big = NewModel(Vector3.zero, Quaternion.identity);
        // With voxel size 2, big's cell 1,0,0 is expected to arrive as the single cell 3,1,2.
        big.VoxelSize = 2f;
        big.SetVoxel(new IntVector3(1, 0, 0), Color.red);
        model.Merge(big);
        model.xSymmetry = true;
        // With xSymmetry on, merging the green cell 1,1,1 also writes its mirror, -2,1,1.
        model.Merge(VoxelScene.Selection(Color.green, new IntVector3(1, 1, 1)));
        Assert.Equal("-2,1,1 1,1,1 3,1,2 5,0,-1", Cells(model.Data));

        // Removal mirrors too, so both 1,1,1 and -2,1,1 go. Colouring runs with symmetry off and
        // turns only 5,0,-1 blue.
        model.Remove(VoxelScene.Selection(Color.white, new IntVector3(-2, 1, 1)));
        model.xSymmetry = false;
        model.ColorVoxels(VoxelScene.Selection(Color.white, new IntVector3(5, 0, -1)), Color.blue);
        Assert.Equal("3,1,2 5,0,-1", Cells(model.Data));
        Assert.Equal((Color32)Color.blue, model.Data.GetVoxel(new IntVector3(5, 0, -1)).color);

        // Two calls with the same direction leave an offset of -2 on x. The point 3.5, 0.5, -0.5
        // then maps to cell 5,0,-1.
        model.SetPivot(Vector3.right);
        model.SetPivot(Vector3.right);
        Assert.Equal(new Vector3(-2f, 0f, 0f), model.Offset);
        Assert.Equal(new IntVector3(5, 0, -1), model.GetVoxelPos(new Vector3(3.5f, 0.5f, -0.5f)));

        Vector3 p = new Vector3(1.3f, 0.2f, -0.8f);
        // At scale 2, snapping 1.3, 0.2, -0.8 with 0.5 gives 1, 0, -1. With a zero y scale the
        // point comes back unchanged.
        model.transform.localScale = new Vector3(2f, 2f, 2f);
        Assert.Equal(new Vector3(1f, 0f, -1f), model.SnapToGrid(p, 0.5f));
        model.transform.localScale = new Vector3(2f, 0f, 2f);
        Assert.Equal(p, model.SnapToGrid(p, 0.5f));
    }

    [Fact]
    public void TheSceneBuildsTheMeshAndHandsItToTheCollider()
    {
        Play.Fresh("voxel");
        GameObject go = GameObject.Find("Model");
        Mesh mesh = go.GetComponent<MeshFilter>().sharedMesh;
        // The scene must log an editing mesh of 168 vertices and a final mesh of 112, and the
        // collider must share the same Mesh object as the filter.
        Assert.True(Play.Logged("editing mesh: 168 vertices"));
        Assert.True(Play.Logged("Model: 7 voxels; mesh: 112 vertices, bounds (-2.0, 0.0, -0.5) to (2.0, 2.0, 0.5)"));
        Assert.Equal(112, mesh.vertexCount);
        Assert.Same(mesh, go.GetComponent<MeshCollider>().sharedMesh);
        Assert.Equal(new Vector3(1f, 1f, 0f), mesh.bounds.max);
    }

    [Fact]
    public void PositionsFloorBelowZero()
    {
        Play.Fresh();
        VoxelModel model = NewModel(Vector3.zero, Quaternion.identity);
        // Positions floor instead of truncating: -0.2, -1 and -1.01 land in cell -1,-1,-2. Reading
        // at -0.9, -0.5, -1.5 finds that cell, while x 0.2 falls in cell 0 and returns a colour
        // with alpha 0.
        model.SetVoxel(new Vector3(-0.2f, -1f, -1.01f), Color.red);
        Assert.Equal("-1,-1,-2", Cells(model.Data));
        Assert.Equal((Color32)Color.red, model.GetVoxel(new Vector3(-0.9f, -0.5f, -1.5f)).color);
        Assert.Equal(0, model.GetVoxel(new Vector3(0.2f, -0.5f, -1.5f)).color.a);
    }

    [Fact]
    public void OptimizedMeshesLeaveOutSharedFacesAndColourThroughTheTexture()
    {
        Play.Fresh();
        // Two red cells side by side plus a blue cell touching them only at an edge. Unoptimized,
        // each of the 3 cells has 24 vertices, 72 in all. Optimized, the two touching faces and
        // their 8 vertices are dropped, leaving 64.
        VoxelData data = VoxelScene.Selection(Color.red, new IntVector3(0, 0, 0), new IntVector3(1, 0, 0));
        data.SetVoxel(new IntVector3(2, 1, 0), Color.blue);
        Mesh mesh = new Mesh();
        Texture2D texture = new Texture2D(1, 1);
        VoxelMeshBuilder.Instance.BuildMesh(mesh, data, 1f, Vector3.zero, false, texture);
        Assert.Equal(72, mesh.vertexCount);
        VoxelMeshBuilder.Instance.BuildMesh(mesh, data, 1f, Vector3.zero, true, texture);
        Assert.Equal(64, mesh.vertexCount);
        // The UV of the last vertex must point at a blue pixel in the texture the builder filled.
        Vector2 uv = mesh.uv[63];
        Assert.Equal(Color.blue, texture.GetPixel((int)(uv.x * texture.width), (int)(uv.y * texture.height)));
    }

    [Fact]
    public void InRangeReachesThreeVoxelsBeyondTheMeshAndAddedBounds()
    {
        Play.Fresh();
        // With one voxel at the origin after Rebuild, x 3.9, y -2.9 and z 0.5 are in range, but x
        // 4.1, y -3.1 and z 4.1 are not. This fits a reach of three units past the 0 to 1 cell on
        // each side.
        VoxelModel model = NewModel(Vector3.zero, Quaternion.identity);
        model.SetVoxel(new IntVector3(0, 0, 0), Color.red);
        model.Rebuild();
        Assert.True(model.InRange(new Vector3(3.9f, -2.9f, 0.5f)));
        Assert.False(model.InRange(new Vector3(4.1f, 0f, 0f)));
        Assert.False(model.InRange(new Vector3(0f, -3.1f, 0f)));
        Assert.False(model.InRange(new Vector3(0f, 0f, 4.1f)));

        // The added box centred at x 10 with size 2 ends at 11, so x 13.9 is in range. After
        // zero-size bounds are added, it is not, so the later call replaces the earlier box.
        model.AddBounds(new Bounds(new Vector3(10f, 0f, 0f), new Vector3(2f, 2f, 2f)));
        Assert.True(model.InRange(new Vector3(13.9f, 0f, 0f)));
        model.AddBounds(new Bounds(Vector3.zero, Vector3.zero));
        Assert.False(model.InRange(new Vector3(13.9f, 0f, 0f)));
    }
}
