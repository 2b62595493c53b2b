// Stand-in for Unity's assets, audio and application services. Resources load from the Resources
// folder in the program's output; what a person would hear or read is written to standard output.
using System;
using System.IO;

namespace UnityEngine
{
    public class Material : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public class ResourceRequest
    {
        public Object asset;
    }

    public static class Resources
    {
        /// <summary>
        /// Finds path.* under Resources: a .mat file gives a Material, an .ogg an AudioClip, named by
        /// the file. Nothing there gives null.
        /// </summary>
        public static Object Load(string path)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            if (!Directory.Exists(folder))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(folder, Path.GetFileName(path) + ".*"))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                switch (Path.GetExtension(file))
                {
                    case ".mat":
                        return new Material { name = name };
                    case ".ogg":
                        return new AudioClip { name = name };
                }
            }
            return null;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return new ResourceRequest { asset = Load(path) as T };
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("plays " + clip?.name);
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        /// <summary>
        /// Set by the host: the example keeps one folder between runs, tests a fresh one.
        /// </summary>
        public static string persistentDataPath;
        public static bool runInBackground;
        /// <summary>
        /// Stand-in only: set by Quit, so the host knows to end.
        /// </summary>
        public static bool quitting;

        public static void Quit()
        {
            quitting = true;
        }
    }
}
