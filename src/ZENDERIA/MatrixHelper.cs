/*
 * Builds transform and projection matrices for rendering through a screen placed in the scene.
 * CalMatrix takes the screen's four corners relative to the camera (expand_to_point), reduces them
 * to frustum bounds (expand_to_parameter), and fills an off-axis perspective matrix in the
 * column-vector, OpenGL-style layout that Unity uses. Frustum builds the same layout from explicit
 * bounds, while Translate and Rotate supply helper transforms.
 */
using UnityEngine;

namespace ZENDERIA
{
    internal class MatrixHelper
    {
        public static Matrix4x4 Translate(Vector3 offset)
        {
            // Translation sits in the fourth column for column-vector multiplication.
            Matrix4x4 mat = Matrix4x4.identity;
            mat.m03 = offset.x;
            mat.m13 = offset.y;
            mat.m23 = offset.z;
            return mat;
        }

        public static Matrix4x4 Rotate(Vector3 rot)
        {
            // Angles are in degrees. Applied to a column vector, the rightmost factor acts first:
            // Z, then X, then Y.
            return rotate_axis(rot.y, 1) * rotate_axis(rot.x, 0) * rotate_axis(rot.z, 2);
        }

        enum PointPosition
        {
            LeftTop,
            RightTop,
            RightBottom,
            LeftBottom,
        }
        private static Vector3[] expand_to_point(Transform screen_t, Transform camera_t, float width, float height)
        {
            Vector3[] v3 = new Vector3[4];
            // v3w points along -x, so -v3w + v3h is (w/2, h/2, 0), meaning the LeftTop slot holds
            // the +x corner.
            Vector3 v3w = width * 0.5f * -Vector3.right;
            Vector3 v3h = height * 0.5f * Vector3.up;
            Vector3 local_camera = screen_t.worldToLocalMatrix.MultiplyPoint(camera_t.position);
            // The camera's local x and y are scaled by width and height; z is not.
            local_camera.x *= width;
            local_camera.y *= height;
            v3[0] = -v3w + v3h;
            v3[1] = +v3w + v3h;
            v3[2] = +v3w - v3h;
            v3[3] = -v3w - v3h;
            for (int i = 0; i < 4; ++i)
                v3[i] += new Vector3(-local_camera.x, -local_camera.y, -local_camera.z);
            return v3;
        }

        enum Parameter
        {
            XMin,
            XMax,
            YMin,
            YMax,
            ZNear,
            ZFar,
        }

        private static float[] expand_to_parameter(Vector3[] points, float zFar)
        {
            float[] fv = new float[6];
            // With the corner layout above, RightBottom has the smaller x and y and LeftTop the
            // larger, so the example gives XMin -3, XMax 1, YMin -1 and YMax 1.
            fv[(int)Parameter.XMin] = points[(int)PointPosition.RightBottom].x;
            fv[(int)Parameter.XMax] = points[(int)PointPosition.LeftTop].x;
            fv[(int)Parameter.YMin] = points[(int)PointPosition.RightBottom].y;
            fv[(int)Parameter.YMax] = points[(int)PointPosition.LeftTop].y;
            // All corners share the same z, so the mean equals it: 3 in the example.
            fv[(int)Parameter.ZNear] = (points[(int)PointPosition.LeftTop].z
            + points[(int)PointPosition.RightBottom].z) * 0.5f;
            fv[(int)Parameter.ZFar] = zFar;
            return fv;
        }

        private static Matrix4x4 rotate_axis(float angle, int axis)
        {
            var sin = Mathf.Sin(angle * Mathf.Deg2Rad);
            var cos = Mathf.Cos(angle * Mathf.Deg2Rad);
            Matrix4x4 m = Matrix4x4.identity;
            // Axis 0 is X, 1 is Y and 2 is Z; any other value returns identity.
            switch (axis)
            {
                case 0:
                    m[1, 1] = cos;
                    m[1, 2] = -sin;
                    m[2, 1] = sin;
                    m[2, 2] = cos;
                    break;
                case 1:
                    m[0, 0] = cos;
                    m[0, 2] = sin;
                    m[2, 0] = -sin;
                    m[2, 2] = cos;
                    break;
                case 2:
                    m[0, 0] = cos;
                    m[0, 1] = -sin;
                    m[1, 0] = sin;
                    m[1, 1] = cos;
                    break;
            }
            return m;
        }

        public static Matrix4x4 CalMatrix(Transform camera_t, Transform screen_t, float screen_width, float screen_height, float zFar)
        {
            Vector3[] points = expand_to_point(screen_t, camera_t, screen_width, screen_height);
            for (int i = 0; i < points.Length; ++i)
                points[i] = points[i] * 0.1f;
            // Draws the corner outline, plus a short vertical mark at the world origin, for
            // scene-view debugging.
            Debug.DrawLine(points[0], points[1]);
            Debug.DrawLine(points[1], points[2]);
            Debug.DrawLine(points[2], points[3]);
            Debug.DrawLine(points[3], points[0]);
            Debug.DrawLine(new Vector3(0, 0, 0), new Vector3(0, 0.1f, 0));
            float[] parm = expand_to_parameter(points, zFar);
            // Starting from zero leaves m33 at 0, as a perspective matrix needs. Continuing the
            // example after scaling, XMin -0.3, XMax 0.1 and ZNear 0.3 give m00 = 0.6 / 0.4 = 1.5
            // and m02 = -0.2 / 0.4 = -0.5.
            Matrix4x4 frus_matrix = Matrix4x4.zero;
            frus_matrix.m00 = (2 * parm[(int)Parameter.ZNear]) / (parm[(int)Parameter.XMax] - parm[(int)Parameter.XMin]);
            frus_matrix.m02 = (parm[(int)Parameter.XMax] + parm[(int)Parameter.XMin]) / (parm[(int)Parameter.XMax] - parm[(int)Parameter.XMin]);
            frus_matrix.m11 = (2 * parm[(int)Parameter.ZNear]) / (parm[(int)Parameter.YMax] - parm[(int)Parameter.YMin]);
            frus_matrix.m12 = (parm[(int)Parameter.YMax] + parm[(int)Parameter.YMin]) / (parm[(int)Parameter.YMax] - parm[(int)Parameter.YMin]);
            frus_matrix.m22 = (-parm[(int)Parameter.ZNear] - parm[(int)Parameter.ZFar]) / (parm[(int)Parameter.ZFar] - parm[(int)Parameter.ZNear]);
            frus_matrix.m23 = (-2 * parm[(int)Parameter.ZNear] * parm[(int)Parameter.ZFar]) / (parm[(int)Parameter.ZFar] - parm[(int)Parameter.ZNear]);
            // Copies -z into w, which produces the perspective divide.
            frus_matrix.m32 = -1;

            return frus_matrix;
        }

        public static Matrix4x4 Frustum(float l, float r, float b, float t, float zNear, float zFar)
        {
            Matrix4x4 m = Matrix4x4.identity;
            // Single-index access is column-major (index = row + 4 * column), so 8 is m02, 9 is
            // m12, 10 is m22, 14 is m23, 11 is m32 and 15 is m33.
            m[0] = 2 * zNear / (r - l);
            m[8] = (r + l) / (r - l);
            m[5] = 2 * zNear / (t - b);
            m[9] = (t + b) / (t - b);
            m[10] = -(zFar + zNear) / (zFar - zNear);
            // Example: l -1, r 1, b -1, t 1, zNear 1 and zFar 3 give m00 1, m11 1, m22 -2 and m23
            // -3.
            m[14] = -(2 * zFar * zNear) / (zFar - zNear);
            m[11] = -1;
            m[15] = 0;
            return m;
        }
    }
}
