using UnityEngine;

public static class MatrixHelper
{
    /// <summary>
    /// The rotation of a matrix whose third column is the forward axis and second column the up axis.
    /// </summary>
    public static Quaternion ExtractRotationFromMatrix(Matrix4x4 matrix)
    {
        Vector3 forward = new Vector3(matrix.m02, matrix.m12, matrix.m22);
        Vector3 up = new Vector3(matrix.m01, matrix.m11, matrix.m21);
        return Quaternion.LookRotation(forward, up);
    }
}
