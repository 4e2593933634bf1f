// Stand-in for UnityEngine's Transform and Vector3: position, rotation and scale, carried from a
// parent to its children. Rotations use System.Numerics; Euler angles compose in Z, X, Y order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Q = System.Numerics.Quaternion;
using V = System.Numerics.Vector3;

#pragma warning disable 660, 661
namespace UnityEngine
{
    public enum Space { World, Self }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public static Vector3 operator /(Vector3 a, float f) => new Vector3(a.x / f, a.y / f, a.z / f);
        public static bool operator ==(Vector3 a, Vector3 b) => V.DistanceSquared(a, b) < 1e-10f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public static Vector3 Cross(Vector3 a, Vector3 b) => V.Cross(a, b);
        public void Normalize() { float m = ((V)this).Length(); this = m > 1e-5f ? this / m : zero; }
        public static implicit operator V(Vector3 v) => new V(v.x, v.y, v.z);
        public static implicit operator Vector3(V v) => new Vector3(v.X, v.Y, v.Z);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public class Transform : Component, IEnumerable
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        internal Q localRotation = Q.Identity;
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        /// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 p = position;
                Q r = rotation;
                V s = lossyScale;
                Attach(value);
                position = p;
                rotation = r;
                localScale = value == null ? s : s / value.lossyScale;
            }
        }

        internal void Attach(Transform value)
        {
            _parent?.children.Remove(this);
            _parent = value;
            value?.children.Add(this);
        }

        internal V lossyScale => _parent == null ? localScale : _parent.lossyScale * (V)localScale;

        internal Q rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Q.Inverse(_parent.rotation) * value; }
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        V TransformPoint(V p)
        {
            V local = (V)localPosition + V.Transform((V)localScale * p, localRotation);
            return _parent == null ? local : _parent.TransformPoint(local);
        }

        V InverseTransformPoint(V p)
        {
            V q = _parent == null ? p : _parent.InverseTransformPoint(p);
            return V.Transform(q - (V)localPosition, Q.Inverse(localRotation)) / (V)localScale;
        }

        public Vector3 localEulerAngles
        {
            get
            {
                V f = V.Transform(V.UnitZ, localRotation), r = V.Transform(V.UnitX, localRotation), u = V.Transform(V.UnitY, localRotation);
                return new Vector3(Degrees(MathF.Asin(Math.Clamp(-f.Y, -1, 1))), Degrees(MathF.Atan2(f.X, f.Z)), Degrees(MathF.Atan2(r.Y, u.Y)));
            }
            set { localRotation = Euler(value); }
        }

        static float Degrees(float radians) => (radians / Mathf.Deg2Rad + 360) % 360;

        static Q Euler(Vector3 e) => Q.CreateFromYawPitchRoll(e.y * Mathf.Deg2Rad, e.x * Mathf.Deg2Rad, e.z * Mathf.Deg2Rad);

        /// <summary>Setting up turns the object from world up onto the value.</summary>
        public Vector3 up
        {
            get { return V.Transform(V.UnitY, rotation); }
            set
            {
                V v = V.Normalize(value), axis = V.Cross(V.UnitY, v);
                if (axis.LengthSquared() > 1e-12f) rotation = Q.CreateFromAxisAngle(V.Normalize(axis), MathF.Acos(Math.Clamp(v.Y, -1, 1)));
                else rotation = v.Y > 0 ? Q.Identity : Q.CreateFromAxisAngle(V.UnitZ, MathF.PI);
            }
        }

        public Vector3 forward => V.Transform(V.UnitZ, rotation);

        public void Translate(Vector3 translation, Space relativeTo) => position += relativeTo == Space.World ? translation : (Vector3)V.Transform(translation, rotation);

        public void Rotate(Vector3 eulers, Space relativeTo) => rotation = relativeTo == Space.World ? Euler(eulers) * rotation : rotation * Euler(eulers);

        public Transform GetChild(int index) => children[index];

        public int childCount => children.Count;

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }
}
