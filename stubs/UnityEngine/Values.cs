// Stand-ins for Unity's value types and small statics: Vector3, Quaternion, Mathf, Random, Time,
// Input, KeyCode, Application, WaitForSeconds and the Inspector attributes.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        // The half-way quaternion (from x to, |from||to| + from.to), normalized. Opposite vectors
        // turn half a circle about an axis normal to from.
        public static Quaternion FromToRotation(Vector3 from, Vector3 to)
        {
            var length = (float)Math.Sqrt((from.x * from.x + from.y * from.y + from.z * from.z) * (to.x * to.x + to.y * to.y + to.z * to.z));
            var q = new Quaternion(from.y * to.z - from.z * to.y, from.z * to.x - from.x * to.z, from.x * to.y - from.y * to.x, length + from.x * to.x + from.y * to.y + from.z * to.z);
            if (q.w <= 1e-6f * length)
            {
                q = Math.Abs(from.x) > Math.Abs(from.z) ? new Quaternion(-from.y, from.x, 0, 0) : new Quaternion(0, -from.z, from.y, 0);
            }
            var norm = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return norm == 0 ? identity : new Quaternion(q.x / norm, q.y / norm, q.z / norm, q.w / norm);
        }
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // The integer range excludes its maximum; the float range includes it.
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)(random.Next(0x1000001) / (double)0x1000000) * (max - min);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        R
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
    }

    public static class Application
    {
        /// <summary>
        /// Unity closes the running player; this stub only sets Engine.quit.
        /// </summary>
        public static void Quit() => Engine.quit = true;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class Header : Attribute
    {
        /// <summary>
        /// The text is dropped; Unity shows it above the field in the Inspector.
        /// </summary>
        public Header(string header)
        {
        }
    }
}
