using UnityEngine;

public class ProjectionPlane
{
    private Vector3 _origin;
    private Vector3 _axisX;
    private Vector3 _axisY;
    private Vector3 _normal;

    public ProjectionPlane(Vector3 origin, Vector3 axisX, Vector3 axisY)
    {
        _origin = origin;
        _axisX = axisX;
        _axisY = axisY;
        _normal = Vector3.Cross(_axisX, _axisY).normalized;
    }

    // project world ray to the plane (return decal space coordinate, between -1, 1 in our case)
    public Vector2 intersectRay(Ray ray)
    {
        // intersect ray with plane
        var d = Vector3.Dot(_origin - ray.origin, _normal) / Vector3.Dot(ray.direction, _normal);
        var pp = ray.origin + d * ray.direction;
        var ip = pp - _origin;

        // project world hit position to 2d coordinates on plane
        float hitx = Vector3.Dot(ip, _axisX) / Vector3.Dot(_axisX, _axisX);
        float hity = Vector3.Dot(ip, _axisY) / Vector3.Dot(_axisY, _axisY);
        return new Vector2(hitx, hity);
    }

    // return the matrix to assign to projector to project onto the plane (decal space to shadow modelview & projection matrix)
    public Matrix4x4 worldToDecal(Vector2 centerInPlane, Vector2 sizeInMeters, float angle)
    {
        var quat = Quaternion.AngleAxis(angle, _normal);
        var p = _origin + _axisX * centerInPlane.x + _axisY * centerInPlane.y;
        var axisX = quat * (0.5f * _axisX.normalized / sizeInMeters.x);
        var axisY = quat * (0.5f * _axisY.normalized / sizeInMeters.y);
        var axisZ = _normal;

        var m = new Matrix4x4();
        m.SetRow(0, new Vector4(axisX.x, axisX.y, axisX.z, 0.5f - Vector3.Dot(axisX, p)));
        m.SetRow(1, new Vector4(axisY.x, axisY.y, axisY.z, 0.5f - Vector3.Dot(axisY, p)));
        m.SetRow(2, new Vector4(axisZ.x, axisZ.y, axisZ.z, -Vector3.Dot(axisZ, p)));
        m.SetRow(3, new Vector4(0, 0, 0, 1));

        return m;
    }
}
