/*
 * Holds a grid cell or offset as whole-number x and z. It combines cells with +, - and * by an
 * int, and lifts a cell to a world Vector3 at a height the caller chooses.
 */
using UnityEngine;

/// <summary>
/// One cell of the block grid: x across the width, z along the length.
/// </summary>
public struct PathPoint {
    #region Properties
    /// <summary>
    /// Unit steps: adding one to a point moves it to the next cell, e.g. (2, 3) + forward is (2,
    /// 4).
    /// </summary>
    public static readonly PathPoint right = new PathPoint(1, 0);
    public static readonly PathPoint left = new PathPoint(-1, 0);
    public static readonly PathPoint forward = new PathPoint(0, 1);
    public static readonly PathPoint back = new PathPoint(0, -1);

    public int x;
    public int z;
    #endregion

    #region Methods
    public PathPoint(int x, int z) {
        this.x = x;
        this.z = z;
    }

    /// <summary>
    /// A cell has no height of its own, so y comes from the caller: (2, 3) at y 1 becomes (2, 1,
    /// 3).
    /// </summary>
    public Vector3 ToVector3(int y) {
        return new Vector3(x, y, z);
    }

    public static PathPoint operator +(PathPoint a, PathPoint b) {
        return new PathPoint(a.x + b.x, a.z + b.z);
    }

    public static PathPoint operator -(PathPoint a, PathPoint b) {
        return new PathPoint(a.x - b.x, a.z - b.z);
    }

    public static PathPoint operator *(PathPoint a, int factor) {
        return new PathPoint(a.x * factor, a.z * factor);
    }

    public override string ToString() {
        return string.Format("({0}, {1})", x, z);
    }
    #endregion
}
