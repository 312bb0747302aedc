/*
 * Spawns networked objects from prefabs that are identified by asset id. On the server,
 * OnServerSpawn stores the asset id that the subclass supplies on each identity. SendSpawnMessage
 * then writes the netId, asset id, position, rotation and all synced variables into message type 3
 * for a connection. On the client, the static HandleSpawnMessage forwards to Instance, which reads
 * the fields back in the same order and instantiates the prefab that GetPrefab returns.
 */
using UnityEngine;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Spawner Class use for network instantiation/destruction without NetworkManager
    /// </summary>
    /// <example>public class GameSpawner : DefaultPrefabSpawner {}</example>
    public abstract class DefaultPrefabSpawner : INetworkSpawner
    {
        /// <summary>
        /// Must hold a DefaultPrefabSpawner subclass before a spawn message arrives, because
        /// HandleSpawnMessage casts it and calls Handle on it.
        /// </summary>
        public static INetworkSpawner Instance;

        const short NetMsgType = 3;

        protected abstract NetworkHash128 GetAssetId(NetworkIdentity identity);
        protected abstract NetworkIdentity GetPrefab(NetworkHash128 assetId);

        public void OnServerSpawn(NetworkIdentity identity)
        {
            var id = GetAssetId(identity);
            // An invalid id is still stored, so SendSpawnMessage later sends nothing for this
            // object.
            if (!id.IsValid() && LogFilter.logError) Debug.LogError("DefaultPrefabSpawner.TryGetAssetId failed, spawn disabled for " + identity.gameObject.name, identity.gameObject);
            identity.spawnerAssetId = id;
        }
        public void SendSpawnMessage(NetworkIdentity netIdentity, NetworkWriter writer, NetworkConnection conn)
        {
            // Objects without a valid asset id are never announced to clients by this spawner.
            if (netIdentity.spawnerAssetId.IsValid())
            {
                writer.StartMessage(NetMsgType);
                writer.Write(netIdentity.netId);
                writer.Write(netIdentity.spawnerAssetId);
                writer.Write(netIdentity.transform.position);
                writer.Write(netIdentity.transform.rotation);
                netIdentity.UNetSerializeAllVars(writer);
                writer.FinishMessage();
                NetworkServer.SendWriter(conn, netIdentity, writer, 0);
            }
        }
        public void Despawn(NetworkIdentity identity)
        {
            Object.Destroy(identity.gameObject);
        }
        
        public static void HandleSpawnMessage(NetworkMessage msg)
        {
            ((DefaultPrefabSpawner)Instance).Handle(msg);
        }

        void Handle(NetworkMessage msg)
        {
            var netId = msg.reader.ReadNetworkId();
            if (LogFilter.logDebug) Debug.Log($"Client spawner instantiating [netId:{netId} msgType:{NetMsgType}]");

            NetworkIdentity localObject;
            // A netId the client already tracks is not instantiated a second time.
            if (ClientScene.objects.TryGetValue(netId, out localObject))
            {
                if (LogFilter.logError) Debug.LogError($"Networked object found in scene [netId:{netId} msgType:{NetMsgType} object:{localObject.gameObject.name}]");
                return;
            }

            // Reads follow the write order in SendSpawnMessage: asset id, position and rotation,
            // with the synced variables left for ApplySpawnPayload.
            var assetId = msg.reader.ReadNetworkHash128();
            var position = msg.reader.ReadVector3();
            var rotation = msg.reader.ReadQuaternion();

            var prefab = GetPrefab(assetId);
            if (prefab != null)
            {
                var spawned = Object.Instantiate(prefab, position, rotation);
                // Records this spawner and the asset id on the new copy, matching what
                // OnServerSpawn sets on the server.
                spawned.spawner = this;
                spawned.spawnerAssetId = assetId;
                spawned.ApplySpawnPayload(msg.reader, netId);
            }
            else
            {
                if (LogFilter.logError) Debug.LogError($"Spawner did not spawn anything [netId:{netId} assetId:{assetId} msgType:{NetMsgType}]");
            }
        }

    }
}
