// Stand-in for the engine and its network layer, which are not part of this project and are not rebuilt.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public record struct Vector3(float x, float y, float z);
    public record struct Quaternion(float x, float y, float z, float w);
    public class Transform { public Vector3 position; public Quaternion rotation; }

    public class Object
    {
        public string name;
        /// <summary>
        /// This stub only sets a flag; Unity's Object.Destroy accepts any Object and removes it
        /// after the current frame update.
        /// </summary>
        public static void Destroy(GameObject obj) => obj.destroyed = true;
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Component
        {
            // This is a shallow member copy with a fresh GameObject and Transform; Unity clones
            // the whole GameObject with its components and children.
            var copy = (T)original.MemberwiseClone();
            copy.gameObject = new() { name = original.gameObject.name + "(Clone)" };
            copy.transform = new() { position = position, rotation = rotation };
            return copy;
        }
    }

    public class GameObject : Object { public bool destroyed; }
    public class Component : Object { public GameObject gameObject = new(); public Transform transform = new(); }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// The context argument is ignored here; Unity uses it to highlight the object in the
        /// editor.
        /// </summary>
        public static void LogError(object message, Object context = null) => Console.WriteLine(message);
    }
}

namespace UnityEngine.Networking
{
    public static class LogFilter { public static bool logDebug, logError = true; }
    public record struct NetworkInstanceId(uint Value);
    public record struct NetworkHash128(ulong i0, ulong i1) { public bool IsValid() => i0 != 0 || i1 != 0; }

    public class NetworkWriter : BinaryWriter
    {
        public NetworkWriter() : base(new MemoryStream()) { }
        public void StartMessage(short msgType) => Write(msgType);
        public void FinishMessage() => Flush();
        public void Write(NetworkInstanceId id) => Write(id.Value);
        public void Write(NetworkHash128 hash) { Write(hash.i0); Write(hash.i1); }
        public void Write(Vector3 v) { Write(v.x); Write(v.y); Write(v.z); }
        public void Write(Quaternion q) { Write(q.x); Write(q.y); Write(q.z); Write(q.w); }
    }

    public class NetworkReader : BinaryReader
    {
        public NetworkReader(byte[] buffer) : base(new MemoryStream(buffer)) { }
        public NetworkInstanceId ReadNetworkId() => new(ReadUInt32());
        public NetworkHash128 ReadNetworkHash128() => new(ReadUInt64(), ReadUInt64());
        public Vector3 ReadVector3() => new(ReadSingle(), ReadSingle(), ReadSingle());
        public Quaternion ReadQuaternion() => new(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle());
    }

    public class NetworkMessage { public NetworkReader reader; }
    public class NetworkConnection { public Dictionary<short, Action<NetworkMessage>> handlers = new(); }

    public static class NetworkServer
    {
        // The in-memory connection hands the message straight to its handler for the written type.
        public static void SendWriter(NetworkConnection conn, NetworkIdentity identity, NetworkWriter writer, int channelId)
        {
            var reader = new NetworkReader(((MemoryStream)writer.BaseStream).ToArray());
            conn.handlers[reader.ReadInt16()](new() { reader = reader });
        }
    }

    public static class ClientScene { public static Dictionary<NetworkInstanceId, NetworkIdentity> objects = new(); }

    public partial class NetworkIdentity : Component
    {
        public NetworkInstanceId netId;
        public virtual void UNetSerializeAllVars(NetworkWriter writer) { }
        public virtual void OnUpdateVars(NetworkReader reader, bool initialState) { }
    }
}
