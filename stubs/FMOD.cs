// Stand-in for FMOD Studio and its Unity integration. There is no sound device here: starting, stopping
// and releasing an event and setting a bus volume each print one line, so a run shows what would be heard.
using System;

namespace FMOD
{
    public struct ATTRIBUTES_3D
    {
        public UnityEngine.Vector3 position;
    }
}

namespace FMOD.Studio
{
    public enum STOP_MODE { ALLOWFADEOUT, IMMEDIATE }

    public struct Bus
    {
        internal string path;
        public void setVolume(float volume) => Console.WriteLine($"FMOD: bus {path} volume {volume}");
    }

    public struct EventInstance
    {
        internal string path;
        ATTRIBUTES_3D attributes;
        public void set3DAttributes(ATTRIBUTES_3D attributes) => this.attributes = attributes;
        public void start() => Console.WriteLine($"FMOD: {path} plays at {attributes.position}");
        public void stop(STOP_MODE mode) => Console.WriteLine($"FMOD: {path} stops");
        // A released event is freed once it has stopped.
        public void release() => Console.WriteLine($"FMOD: {path} released");
    }
}

namespace FMODUnity
{
    public static class RuntimeManager
    {
        public static FMOD.Studio.Bus GetBus(string path) => new FMOD.Studio.Bus { path = path };
        public static FMOD.Studio.EventInstance CreateInstance(string path) => new FMOD.Studio.EventInstance { path = path };
    }

    public static class RuntimeUtils
    {
        public static FMOD.ATTRIBUTES_3D To3DAttributes(UnityEngine.Transform transform) => To3DAttributes(transform.position);
        public static FMOD.ATTRIBUTES_3D To3DAttributes(UnityEngine.Vector3 position) => new FMOD.ATTRIBUTES_3D { position = position };
    }
}
