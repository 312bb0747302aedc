namespace UnityEngine.Networking
{
    /// <summary>
    /// What the network layer calls on a spawner to spawn, announce and destroy networked objects.
    /// </summary>
    public interface INetworkSpawner
    {
        void OnServerSpawn(NetworkIdentity identity);
        void SendSpawnMessage(NetworkIdentity netIdentity, NetworkWriter writer, NetworkConnection conn);
        void Despawn(NetworkIdentity identity);
    }
}
