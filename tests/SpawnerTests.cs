/*
 * Tests run a GameSpawner as both server and client over the in-memory connection. They expect a
 * spawned crate's copy in ClientScene.objects with its spawner, asset id, position and hp. They
 * also expect no new or replaced entry for an unknown name, a repeated netId or a client without a
 * prefab. The tests use distinct netIds because ClientScene.objects is static.
 */
using UnityEngine.Networking;
using Xunit;

public class SpawnerTests
{
    static readonly GameSpawner Server = new() { prefab = Make("Crate", 0) };

    static Crate Make(string name, uint netId, int hp = 1)
    {
        var crate = new Crate { hp = hp, netId = new(netId) };
        crate.gameObject.name = name;
        crate.transform.position = new(1, 2, 3);
        return crate;
    }

    static void Spawn(Crate crate, GameSpawner client)
    {
        DefaultPrefabSpawner.Instance = client;
        Server.OnServerSpawn(crate);
        // Message type 3 routes straight to HandleSpawnMessage, so the client side runs before
        // Spawn returns.
        Server.SendSpawnMessage(crate, new(), new() { handlers = { [3] = DefaultPrefabSpawner.HandleSpawnMessage } });
    }

    [Fact]
    public void RoundTrip()
    {
        Spawn(Make("Crate", 101, 5), Server);
        var copy = (Crate)ClientScene.objects[new(101)];
        Assert.Same(Server, copy.spawner);
        Assert.Equal(new NetworkHash128(1, 0), copy.spawnerAssetId);
        Assert.Equal(new(1, 2, 3), copy.transform.position);
        Assert.Equal(5, copy.hp);
    }

    [Fact]
    public void ErrorPaths()
    {
        var barrel = Make("Barrel", 201);
        Spawn(barrel, Server);
        Assert.False(barrel.spawnerAssetId.IsValid());
        Assert.False(ClientScene.objects.ContainsKey(new(201)));

        Spawn(Make("Crate", 202), Server);
        Spawn(Make("Crate", 202, 9), Server);
        Assert.Equal(1, ((Crate)ClientScene.objects[new(202)]).hp);

        // This client's prefab is null, so GetPrefab yields null for every asset id.
        Spawn(Make("Crate", 203), new GameSpawner());
        Assert.False(ClientScene.objects.ContainsKey(new(203)));
    }

    [Fact]
    public void DespawnDestroys()
    {
        var crate = Make("Crate", 301);
        Server.Despawn(crate);
        Assert.True(crate.gameObject.destroyed);
    }
}
