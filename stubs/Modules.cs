// Stand-in for the Unity engine (not Unity): input, time, log, random, and the AI and UI modules.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new();
        public static readonly HashSet<string> keys = new();

        /// <summary>
        /// There is no smoothing: the set value is returned at once, so GetAxisRaw matches GetAxis,
        /// whereas Unity smooths keyboard axes.
        /// </summary>
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
        public static bool GetKey(string name) => keys.Contains(name);
    }

    public static class Time
    {
        public const float deltaTime = 0.02f, fixedDeltaTime = 0.02f;
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    public struct Color
    {
        public static Color green;
    }

    public static class Random
    {
        static readonly System.Random random = new();

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }
}

namespace UnityEngine.AI
{
    // Moves straight toward its destination: there is no navigation mesh.
    public class NavMeshAgent : Behaviour
    {
        public float speed;
        public bool updatePosition, updateRotation;
        Vector3? destination;

        public void SetDestination(Vector3 target) => destination = target;

        void Update()
        {
            if (destination != null) transform.position = Vector3.MoveTowards(transform.position, destination.Value, speed * Time.deltaTime);
        }
    }
}

namespace UnityEngine.UI
{
    // The overlay: enabled is whether it shows.
    public class RawImage : Behaviour
    {
    }
}
