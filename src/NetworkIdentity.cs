namespace UnityEngine.Networking
{
    /// <summary>
    /// The spawner's members of a networked object's identity.
    /// </summary>
    public partial class NetworkIdentity
    {
        public INetworkSpawner spawner;
        public NetworkHash128 spawnerAssetId;

        public void ApplySpawnPayload(NetworkReader reader, NetworkInstanceId id)
        {
            netId = id;
            OnUpdateVars(reader, true);
            ClientScene.objects[id] = this;
        }
    }
}
