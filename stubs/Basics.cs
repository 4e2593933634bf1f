// Stand-in for UnityEngine's small static helpers and plain components: Mathf, Random, Time,
// Debug, LayerMask, Application, Renderer and the ExecuteInEditMode attribute.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180;
        public static float Abs(float f) => Math.Abs(f);
        public static float Sin(float f) => MathF.Sin(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static float value => (float)random.NextDouble();
        /// <summary>The max is left out.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (max - min) * value;
    }

    public static class Time
    {
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
        public static float time => SceneLoop.time;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class LayerMask
    {
        /// <summary>Stand-in only: the layer names, filled by the scene as a Unity project's settings are.</summary>
        public static readonly Dictionary<string, int> layers = new Dictionary<string, int>();
        public static int NameToLayer(string layerName) => layers.TryGetValue(layerName, out int layer) ? layer : -1;
    }

    public static class Application
    {
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
    }

    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }
}
