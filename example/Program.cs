// Does the scene's part: lays out one level and plays it on the engine's stand-in, on
// input lines: FRAMES HORIZONTAL VERTICAL MOUSEX MOUSEY [KEY]
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using static Level;

var control = Control(Player(0, 0, 2));
control.fallDownFactor = 2;
control.gameObject.AddComponent<PlayerState>().hp = 3;

var view = control.cam.gameObject.AddComponent<CameraView>();
view.player = control.transform;
view.offset = new Vector3(0, 1.6f, 0);
view.walk = -0.02f;
view.limit = 1.8f;

// Touching means the centres are closer than the sum of the radii, so the radius-2 player meets
// this radius-1 key once it is within 3 units of z = 50.
Trigger(Place("Key", 0, 50), 1).AddComponent<GetKey>();
Trigger(Place("door", 0, 100, "Key"), 1).AddComponent<Unlock>();
Trigger(Place("end zone", 0, 500), 2).AddComponent<Endgame>();

// The guard's own trigger radius is 12, and the two Waypoint-tagged objects sit 15 units either
// side of it along z.
var ai = Guard(10, 200);
ai.patrolSpeed = 20;
ai.chaseSpeed = 40;
Place("waypoint A", 10, 185, "Waypoint");
Place("waypoint B", 10, 215, "Waypoint");

var monster = Trigger(Place("monster", 150, 250), 1);
monster.AddComponent<MonsterBehaviour>();
monster.AddComponent<Bite>();

var overlay = new GameObject("overlay");
overlay.AddComponent<RawImage>().enabled = false;
overlay.AddComponent<HurtEffect>();

string[] axes = { "Horizontal", "Vertical", "Mouse X", "Mouse Y" };
// Each line runs FRAMES frames with the four axes held. A line with fewer than five fields throws
// on the index, and a field that is not a number throws on parsing.
for (string line; (line = Console.ReadLine()) != null;)
{
    var fields = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    for (int i = 0; i < axes.Length; i++) Input.axes[axes[i]] = float.Parse(fields[i + 1]);
    // A key is held only for its own line's frames, and only the sixth field is read as one; any
    // later fields are ignored.
    Input.keys.Clear();
    if (fields.Length > 5) Input.keys.Add(fields[5]);
    for (int i = 0; i < int.Parse(fields[0]); i++) Engine.Frame();
    // Objects destroyed during the frames have already left the scene, so they are not printed.
    Engine.scene.ForEach(go => Console.WriteLine($"{go.name} {go.transform.position}"));
}

// The monster hurts the player that it touches.
class Bite : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        // OnTriggerEnter comes only on the first frame of a contact, so one unbroken touch calls
        // hurt once, however long it lasts.
        if (other.tag == "Player") PlayerState.hurt();
    }
}

// Lays out the scene's objects, for the tests too.
public static class Level
{
    public static GameObject Place(string name, float x, float z, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = new Vector3(x, 0, z);
        return go;
    }

    public static GameObject Trigger(GameObject go, float radius)
    {
        var collider = go.AddComponent<Collider>();
        collider.radius = radius;
        collider.isTrigger = true;
        return go;
    }

    public static Rigidbody Player(float x, float z, float radius)
    {
        var player = Place("player", x, z, "Player");
        player.AddComponent<Collider>().radius = radius;
        return player.AddComponent<Rigidbody>();
    }

    public static PlayerControl Control(Rigidbody player)
    {
        var control = player.gameObject.AddComponent<PlayerControl>();
        control.cam = Place("camera", 0, 0).AddComponent<Camera>();
        return control;
    }

    public static EnemyAI2 Guard(float x, float z)
    {
        var guard = Trigger(Place("guard", x, z), 12);
        guard.AddComponent<NavMeshAgent>();
        return guard.AddComponent<EnemyAI2>();
    }
}
