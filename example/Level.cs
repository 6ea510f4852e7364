/*
 * Clears the engine's shared scene, then builds the level: the ground, princess, tower, walker,
 * camera rig, crane and spawner rig as scene objects, and the projectiles, enemies, sword,
 * explosion, debris and four coloured blocks as prefabs that stay out of the scene until copied.
 * Components are wired through their fields, and later ones take references to earlier prefabs, so
 * the build order matters. Play then steps the engine by Frame with a set of keys held.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// Builds the level that the scene would hold, each field set as the editor's inspector would, and plays it.
public class Level
{
  /// <summary>
  /// Length of every step that Play takes, in seconds, so one second of play is 50 steps.
  /// </summary>
  public const float Frame = 0.02f;
  public GameObject ground, princess, tower, crane, magnet, cameraRig, mainCamera, spawnerRig, spawner, start, walker;
  public GameObject green, blue, red, black, sword, explosion, debris, fast, tanky, range, spear, ammo;

  public Level()
  {
    // The scene is static, so without this a new Level, such as the next test's, would keep the
    // last one's objects, coroutines and contacts.
    Engine.Clear();
    ground = Make("Ground", new Vector3(0, -0.5f, 0));
    AddBox(ground, new Vector3(60, 1, 60), false);
    ground.AddComponent<Block1Script>();
    princess = Make("Princess", new Vector3(0, 0.5f, 0), "Princess");
    princess.AddComponent<HealthScript>();
    AddBox(princess, Vector3.one, false);

    // Projectiles and debris come first because EnemyPrefab and Block read the spear and debris
    // fields, which would still be null if they were built later.
    spear = Projectile("Spear", false);
    ammo = Projectile("Ammo", true);
    fast = EnemyPrefab("Fast", Enemy.EnemyType.fast);
    tanky = EnemyPrefab("Tanky", Enemy.EnemyType.tanky);
    range = EnemyPrefab("Range", Enemy.EnemyType.range);
    sword = Prefab("Sword");
    sword.AddComponent<SwordScript>();
    AddBox(sword, Vector3.one, true).center = new Vector3(2, 0, 0);
    explosion = Prefab("Explosion");
    explosion.AddComponent<Explosion>();
    debris = Prefab("Debris");
    debris.AddComponent<ParticleDestroy>();

    tower = Make("Tower", new Vector3(0, 0.5f, -2));
    Aim aim = tower.AddComponent<Aim>();
    // Aim's ammo field is not public, so reflection sets it.
    typeof(Aim).GetField("ammo", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(aim, ammo);
    aim.pos = tower;
    AddBox(tower, new Vector3(16, 2, 16), true);

    start = Make("Start", new Vector3(-12, 0.5f, 0));
    walker = Make("Walker", new Vector3(-12, 0.5f, 0));
    EnemyMovement walk = walker.AddComponent<EnemyMovement>();
    walk.princess = princess;
    walk.startPoint = start;
    walker.AddComponent<CheckBox>().enemy = walk;
    AddBox(walker, new Vector3(1.5f, 1.5f, 1.5f), true);

    green = Block("Green", walk, box => box.isGreen = true);
    blue = Block("Blue", walk, box => box.isBlue = true);
    red = Block("Red", walk, box => { box.isRed = true; box.swingingSword = sword; });
    black = Block("Black", walk, box => { box.isBlack = true; box.explosionEffect = explosion; });

    cameraRig = Make("CameraRig", Vector3.zero);
    mainCamera = Make("Main Camera", new Vector3(0, 12, -14), "Untagged", cameraRig);
    crane = Make("Crane", new Vector3(0, 6, 0));
    magnet = Make("Magnet", new Vector3(0, -1, 0), "Untagged", crane);
    magnet.AddComponent<Renderer>();
    Movement movement = crane.AddComponent<Movement>();
    movement.crane = crane;
    movement.cameraParent = cameraRig;
    movement.mainCam = mainCamera.AddComponent<Camera>();
    movement.relativeTransform = mainCamera.transform;
    movement.magnet = magnet.transform;
    movement.blockPrefabs = new List<GameObject> { green, blue, red, black };
    // Materials run in the same order as blockPrefabs, so index i gives a block and its colour
    // together.
    movement.blockMaterials = new List<Material> { new Material("Green"), new Material("Blue"), new Material("Red"), new Material("Black") };
    movement.moveSpeed = 5;

    spawnerRig = Make("SpawnerRig", Vector3.zero);
    spawner = Make("Spawner", new Vector3(0, 0.5f, 20), "Untagged", spawnerRig);
    EnemySpawner spawning = spawner.AddComponent<EnemySpawner>();
    spawning.enemyPrefabs = new List<GameObject> { fast, tanky, range };
    // The odds pair by index with enemyPrefabs. The spawner's test expects a roll of 0 to 60 to
    // give Fast, 61 to 90 Tanky and 91 to 100 Range.
    spawning.enemyOdds = new List<int> { 60, 90, 100 };
    spawning.enemySpawnerParent = spawnerRig;
  }

  // Holds the keys for the seconds given, one frame at the least; they go down anew in its first frame.
  public void Play(float seconds, params KeyCode[] keys)
  {
    // Clearing first makes every key in this call count as newly pressed in the first frame, even
    // one held through the last call. Later frames see it only as held.
    Input.SetKeys(new KeyCode[0]);
    // The step count is seconds / Frame, rounded and at least 1: 0.7 s gives 35 steps, and 0 gives
    // one.
    for (int i = Math.Max(1, (int)Math.Round(seconds / Frame)); i > 0; i--)
    {
      Input.SetKeys(keys);
      Engine.Step(Frame);
    }
  }

  static GameObject Make(string name, Vector3 localPosition, string tag = "Untagged", GameObject parent = null)
  {
    var made = new GameObject(name);
    made.tag = tag;
    // Parenting first makes localPosition relative to the parent, and a null parent leaves the
    // object at the root.
    made.transform.SetParent(parent?.transform);
    made.transform.localPosition = localPosition;
    return made;
  }

  static GameObject Prefab(string name, string tag = "Untagged")
  {
    GameObject prefab = Engine.Prefab(name);
    prefab.tag = tag;
    return prefab;
  }

  static Collider AddBox(GameObject owner, Vector3 size, bool isTrigger)
  {
    Collider box = owner.AddComponent<Collider>();
    box.size = size;
    box.isTrigger = isTrigger;
    return box;
  }

  GameObject Block(string name, EnemyMovement walk, Action<BoxHealth> colour)
  {
    // Every block shares the level's debris and walker, and colour then sets the one flag that
    // picks its kind.
    GameObject block = Prefab(name, "Box");
    BoxHealth health = block.AddComponent<BoxHealth>();
    health.blockDestroyedEffect = debris;
    health.enemy = walk;
    colour(health);
    block.AddComponent<Rigidbody>();
    AddBox(block, Vector3.one, false);
    return block;
  }

  GameObject EnemyPrefab(string name, Enemy.EnemyType type)
  {
    GameObject prefab = Prefab(name, "Enemy");
    Enemy enemy = prefab.AddComponent<Enemy>();
    enemy.mEnemyType = type;
    enemy.mAttackSound = new AudioClip();
    enemy.spearPrefab = spear;
    prefab.AddComponent<Animator>();
    AddBox(prefab, Vector3.one, false);
    return prefab;
  }

  static GameObject Projectile(string name, bool isFriendly)
  {
    GameObject shot = Prefab(name);
    // isFriendly is true for the tower's ammo and false for spears. With no gravity, a shot keeps
    // its height.
    shot.AddComponent<projectile>().isFriendly = isFriendly;
    shot.AddComponent<Rigidbody>().useGravity = false;
    AddBox(shot, new Vector3(0.5f, 0.5f, 0.5f), true);
    return shot;
  }
}
