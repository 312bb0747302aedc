// Plays the engine's part.
using System;
using UnityEngine.Networking;

var crate = new Crate { hp = 42, netId = new(7) };
crate.gameObject.name = "Crate";
crate.transform.position = new(1, 2, 3);
var spawner = new GameSpawner { prefab = crate };
DefaultPrefabSpawner.Instance = spawner;
var conn = new NetworkConnection();
// The stub's SendWriter reads the message type and calls this handler at once, so the spawn is
// handled on the client side before SendSpawnMessage returns.
conn.handlers[3] = DefaultPrefabSpawner.HandleSpawnMessage;
spawner.OnServerSpawn(crate);
spawner.SendSpawnMessage(crate, new NetworkWriter(), conn);
// The dictionary lookup throws if nothing was registered under netId 7.
var copy = (Crate)ClientScene.objects[crate.netId];
Console.WriteLine($"Client: {copy.gameObject.name} netId {copy.netId.Value} at {copy.transform.position} hp {copy.hp}");
spawner.Despawn(crate);
Console.WriteLine($"Destroyed: {crate.gameObject.destroyed}");

public class Crate : NetworkIdentity
{
    public int hp;

    public override void UNetSerializeAllVars(NetworkWriter writer)
    {
        writer.Write(hp);
    }

    public override void OnUpdateVars(NetworkReader reader, bool initialState)
    {
        // Reads hp in the order UNetSerializeAllVars wrote it; initialState is ignored, so initial
        // and later updates are handled alike.
        hp = reader.ReadInt32();
    }
}

public class GameSpawner : DefaultPrefabSpawner
{
    public NetworkIdentity prefab;

    protected override NetworkHash128 GetAssetId(NetworkIdentity identity)
    {
        // Matches by name only: any object named like the prefab, here "Crate", gets id (1, 0),
        // and any other gets (0, 0), which IsValid rejects.
        return identity.gameObject.name == prefab.gameObject.name ? new(1, 0) : new();
    }

    protected override NetworkIdentity GetPrefab(NetworkHash128 assetId)
    {
        return assetId == new NetworkHash128(1, 0) ? prefab : null;
    }
}
