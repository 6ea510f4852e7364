/*
 * xUnit makes a new GameTests for each test and runs one class's tests one after another. Each
 * test therefore gets its own Level on the shared static scene, with the spawner off and the seed
 * at 1. Tests copy prefabs with Instantiate, play in multiples of Level.Frame, and check destroyed
 * objects against null through the stub's ==.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// Each test builds the level through example/'s code, plays it and checks what the scripts did.
public class GameTests
{
  const float Frame = Level.Frame;
  readonly Level level = new Level();

  public GameTests()
  {
    // Spawned enemies would walk into every test; the spawner's own test turns it back on.
    level.spawner.GetComponent<EnemySpawner>().enabled = false;
    Random.InitState(1);
  }

  static T Spawn<T>(GameObject prefab, float x, float z, float y = 0.5f) where T : Component
  {
    return Object.Instantiate(prefab, new Vector3(x, y, z), Quaternion.identity).GetComponent<T>();
  }

  // An enemy whose script is off: it stands still, with the prefab's health.
  static Enemy Target(GameObject prefab, float x, float z)
  {
    Enemy enemy = Spawn<Enemy>(prefab, x, z);
    enemy.enabled = false;
    return enemy;
  }

  static T[] All<T>() where T : Component => Object.FindObjectsOfType<T>();

  static T Private<T>(object owner, string field) => (T)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

  static void Near(float x, float y, float z, Vector3 actual, float within = 0.05f)
  {
    Assert.True((actual - new Vector3(x, y, z)).magnitude < within, actual.ToString());
  }

  [Fact]
  public void WasdMoveTheCraneLevelAlongTheCamerasFlattenedAxes()
  {
    level.Play(1, KeyCode.W);
    // Fifty steps of W move the crane 5 units along +z, at 5 per second. One step of A then moves
    // it 5 × 0.02 = 0.1 along -x.
    Near(0, 6, 5, level.crane.transform.position);
    level.Play(Frame, KeyCode.A);
    Near(-0.1f, 6, 5, level.crane.transform.position, 0.01f);
  }

  [Fact]
  public void HorizontalTurnsTheCameraRigAndVerticalZoomsTheCamera()
  {
    level.Play(0.5f, KeyCode.RightArrow);
    // Half a second of RightArrow turns the rig 25 degrees, so forward becomes (sin 25°, 0, cos
    // 25°).
    Near(0.4226f, 0, 0.9063f, level.cameraRig.transform.forward, 0.001f);
    float distance = level.mainCamera.transform.position.magnitude;
    level.Play(0.5f, KeyCode.UpArrow);
    // UpArrow for 0.5 s brings the camera 5 units nearer the origin, and DownArrow for 0.2 s takes
    // it 2 back: 10 units per second both ways.
    Assert.Equal(distance - 5, level.mainCamera.transform.position.magnitude, 0.01f);
    level.Play(0.2f, KeyCode.DownArrow);
    Assert.Equal(distance - 3, level.mainCamera.transform.position.magnitude, 0.01f);
  }

  [Fact]
  public void SpaceDropsTheHeldBlockWhileAmmoLastsAndTheQueueMovesUp()
  {
    Movement movement = level.crane.GetComponent<Movement>();
    level.Play(Frame);
    int[] queue = (int[])movement.blockQueue.Clone();
    level.Play(Frame, KeyCode.Space);
    BoxHealth block = All<BoxHealth>().Single();
    Assert.Equal(movement.blockPrefabs[queue[0]].name + "(Clone)", block.gameObject.name);
    Near(0, 5, 0, block.transform.position);
    Assert.Equal(new[] { queue[1], queue[2] }, movement.blockQueue.Take(2));
    Assert.Same(movement.blockMaterials[queue[1]], level.magnet.GetComponent<Renderer>().material);
    Assert.Equal(2, movement.ammo);
    // Each Play starts a fresh press of Space, but only two of these three presses drop a block,
    // leaving three blocks. After 2.1 s one unit of ammo is back.
    for (int i = 0; i < 3; i++)
    {
      level.Play(Frame, KeyCode.Space);
    }
    Assert.Equal(3, All<BoxHealth>().Length);
    level.Play(2.1f);
    Assert.Equal(1, movement.ammo);
  }

  [Fact]
  public void ABlueBlockStartsAtSixAndHealsOneEverySixSecondsUpToTen()
  {
    BoxHealth box = Spawn<BoxHealth>(level.blue, 12, 12);
    level.Play(Frame);
    // Blue starts at 6, and six seconds give 7. Thirty more would reach 12, but health stops at
    // 10.
    Assert.Equal(6, box.health);
    level.Play(6);
    Assert.Equal(7, box.health);
    level.Play(30);
    Assert.Equal(10, box.health);
  }

  [Fact]
  public void ARedBlocksSwordFollowsItTurningAndCutsAnEnemyEnteringTheBlade()
  {
    BoxHealth block = Spawn<BoxHealth>(level.red, 12, 12);
    Enemy enemy = Target(level.fast, 12, 10);
    level.Play(1);
    GameObject sword = block.swingingSword;
    Near(12, 0.5f, 12, sword.transform.position);
    // The sword's right axis has turned 120 degrees about y, give or take whole turns, while it
    // stays on the block. The fast enemy 2 units away drops from 3 to 2.
    Near(-0.5f, 0, -0.866f, sword.transform.right, 0.1f);
    Assert.Equal(2, enemy.health);
  }

  [Fact]
  public void ABlackBlockExplodesOnItsFirstContactHurtingAndPushingWithinItsRadius()
  {
    BoxHealth bomb = Spawn<BoxHealth>(level.black, 12, 12, 2);
    Enemy near = Target(level.fast, 12, 16), far = Target(level.fast, -20, -20);
    Transform block = Spawn<Transform>(level.green, 15, 12);
    level.Play(1);
    Assert.True(bomb == null);
    // The bomb, dropped from a height of 2, explodes on its first contact. The enemy 4 units away
    // falls from 3 to -2, the far one keeps 3, and the green block 3 units off is pushed along +x.
    Assert.Equal(new[] { -2, 3 }, new[] { near.health, far.health });
    Assert.True(block.position.x > 15.1f);
    Explosion explosion = All<Explosion>().Single();
    level.Play(5);
    Assert.True(explosion == null);
  }

  [Fact]
  public void ABlockAtNoHealthLeavesDebrisForThreeSecondsAndFreesTheWalker()
  {
    BoxHealth box = Spawn<BoxHealth>(level.green, 12, 12);
    EnemyMovement walk = level.walker.GetComponent<EnemyMovement>();
    walk.enabled = false;
    box.health = 0;
    level.Play(Frame);
    Assert.True(box == null);
    Assert.True(walk.enabled);
    ParticleDestroy debris = All<ParticleDestroy>().Single();
    level.Play(2.9f);
    // The debris is still there 2.9 s after the box goes, and gone 0.2 s later.
    Assert.True(debris != null);
    level.Play(0.2f);
    Assert.True(debris == null);
  }

  [Fact]
  public void EachEnemyTypeGetsItsStatsAndAPrefabsTypeCarriesToItsCopies()
  {
    Enemy fast = Spawn<Enemy>(level.fast, 12, 20);
    // Changing the prefab's type carries to copies made afterwards, since Instantiate copies its
    // fields. The fast copy made before the change stays fast.
    level.fast.GetComponent<Enemy>().ChangeEnemyType(Enemy.EnemyType.range);
    Enemy[] enemies = { fast, Spawn<Enemy>(level.tanky, 12, 20), Spawn<Enemy>(level.fast, 12, 20) };
    level.Play(Frame);
    var stats = enemies.Select(e => $"{e.mEnemyType} {Private<float>(e, "movementSpeed")} {Private<int>(e, "damage")} {e.health} "
      + $"{Private<float>(e, "collisionDetectionScale")} {Private<float>(e, "attackFrequency")}");
    Assert.Equal(new[] { "fast 5 1 3 1 2", "tanky 2 3 12 1 5", "range 3 1 4 5 5" }, stats);
  }

  [Fact]
  public void AnEnemyWalksLevelAtThePrincessAndDiesBesideHerOrAtNoHealthRemovedTwoSecondsLater()
  {
    Object.Destroy(level.tower);
    Enemy enemy = Spawn<Enemy>(level.fast, 0, 10);
    Enemy hurt = Spawn<Enemy>(level.tanky, 12, 20);
    level.Play(1);
    // The fast enemy covers 5 units toward the princess in one second and faces -z, straight at
    // her.
    Near(0, 0.5f, 5, enemy.transform.position, 0.15f);
    Near(0, 0, -1, enemy.transform.forward, 0.001f);
    hurt.health = 0;
    level.Play(Frame);
    Vector3 at = hurt.transform.position;
    level.Play(1);
    Assert.Equal("death", enemy.GetComponent<Animator>().trigger);
    // The dead enemy keeps its place and is still present 1 s later, then gone 2 s after that. By
    // then the walking enemy has reached the princess and died too.
    Assert.Equal(at, hurt.transform.position);
    Assert.True(hurt != null);
    level.Play(2);
    Assert.True(enemy == null && hurt == null);
  }

  [Fact]
  public void AnEnemyHitsTheNearestBoxInReachOncePerIntervalAndARangeOneThrowsSpears()
  {
    BoxHealth further = Spawn<BoxHealth>(level.green, 13, 11.5f);
    BoxHealth nearest = Spawn<BoxHealth>(level.green, 12, 11.2f);
    Enemy enemy = Spawn<Enemy>(level.fast, 12, 10);
    BoxHealth far = Spawn<BoxHealth>(level.green, -12, 18);
    Spawn<Enemy>(level.range, -12, 12);
    level.Play(Frame);
    projectile spear = All<projectile>().Single();
    level.Play(2);
    // The fast enemy hits only the nearest box, 1.2 away rather than about 1.8, once within two
    // seconds and again by 2.1 s. The range enemy's spear crosses 6 units to the far box and is
    // gone.
    Assert.Equal(new[] { 2, 3, 2 }, new[] { nearest.health, further.health, far.health });
    Assert.True(spear == null);
    Near(12, 0.5f, 10, enemy.transform.position);
    level.Play(0.1f);
    Assert.Equal(1, nearest.health);
  }

  [Fact]
  public void TheSpawnerTurnsItsRigAndSpawnsWhatTheRollsCutoffPicksThreeToNineSecondsApart()
  {
    EnemySpawner spawning = level.spawner.GetComponent<EnemySpawner>();
    spawning.enabled = true;
    level.Play(3.1f);
    Assert.Single(All<Enemy>());
    // After 3.1 s the rig has turned the spawner about 31 degrees, 10 a second, at 20 from the
    // center: 20 sin 31° ≈ 10.3 and 20 cos 31° ≈ 17.14.
    Near(10.3f, 0.5f, 17.14f, level.spawner.transform.position, 0.1f);
    Assert.InRange(spawning.nextSpawn, 3, 9);
    foreach ((int roll, string name) in new[] { (0, "Fast"), (60, "Fast"), (61, "Tanky"), (90, "Tanky"), (91, "Range"), (100, "Range") })
    {
      // Finds a seed whose first Range(0, 101) returns roll and reseeds with it. Setting the timer
      // to nextSpawn then has the spawner spawn in that step.
      Random.InitState(Enumerable.Range(0, 100000).First(seed => { Random.InitState(seed); return Random.Range(0, 101) == roll; }));
      spawning.timer = spawning.nextSpawn;
      level.Play(Frame);
      Assert.Equal(name + "(Clone)", All<Enemy>().Last().gameObject.name);
    }
  }

  [Fact]
  public void TheTowerFiresAtMostEvery075SecondsAndItsShotsHitOrExpire()
  {
    Enemy enemy = Target(level.tanky, 5, 0);
    level.Play(0.7f);
    projectile first = All<projectile>().Single();
    level.Play(0.2f);
    Assert.Equal(2, All<projectile>().Length);
    level.Play(0.3f);
    Assert.True(first == null);
    Assert.Equal(2, enemy.health);
    Object.Destroy(enemy.gameObject);
    level.Play(3.5f);
    // With the target gone, the last shot flies on: it is still there at 4.7 s and gone by 4.9 s.
    Assert.Single(All<projectile>());
    level.Play(0.2f);
    Assert.Empty(All<projectile>());
    Transform stray = Spawn<Transform>(level.ammo, 0, 0);
    level.Play(1);
    Assert.True(stray.position.z > 1);
  }

  [Fact]
  public void AnObjectWithHealthScriptIsRemovedAtNoHealth()
  {
    HealthScript health = level.princess.GetComponent<HealthScript>();
    health.health = 1;
    level.Play(Frame);
    Assert.True(level.princess != null);
    health.health = 0;
    level.Play(Frame);
    Assert.True(level.princess == null);
  }

  [Fact]
  public void EnemyAndCheckBoxDrawTheirReachAsRedSpheres()
  {
    Target(level.range, 12, 12);
    TextWriter console = Console.Out;
    var drawn = new StringWriter();
    Console.SetOut(drawn);
    Engine.DrawGizmos();
    Console.SetOut(console);
    // No step is played here. DrawGizmos calls OnDrawGizmos directly, and the output is caught by
    // swapping Console.Out. Each sphere lies ahead of its owner along +z: 5 for the range enemy
    // and 2 for the walker's check box.
    Assert.Contains($"Gizmo sphere {Color.red} at {new Vector3(12, 0.5f, 17)} radius 5", drawn.ToString());
    Assert.Contains($"Gizmo sphere {Color.red} at {new Vector3(-12, 0.5f, 2)} radius 1", drawn.ToString());
  }

  [Fact]
  public void TheWalkerWalksAtThePrincessStopsAtABoxUntilItBreaksThenGoesOn()
  {
    EnemyMovement walk = level.walker.GetComponent<EnemyMovement>();
    level.Play(1);
    Near(-9, 0.5f, 0, level.walker.transform.position);
    Near(1, 0, 0, level.walker.transform.forward, 0.001f);
    BoxHealth box = Spawn<BoxHealth>(level.green, -6, 0);
    level.Play(1.5f);
    Assert.False(walk.enabled);
    // The walker, moving 3 units a second, has stopped short of the box at -6 and is disabled
    // while it cuts the green box from 3 to 2. It goes on once the box breaks.
    Near(-7.2f, 0.5f, 0, level.walker.transform.position, 0.1f);
    Assert.Equal(2, box.health);
    level.Play(1.5f);
    Assert.True(box == null);
    Assert.True(level.walker.transform.position.x > -7.1f);
  }

  [Fact]
  public void ChangeEnemyTypeRightAfterSpawningSetsTheNewTypesStats()
  {
    Enemy enemy = Spawn<Enemy>(level.fast, 12, 20);
    // Instantiate has already sent Awake, and Start comes in the next step, so the tanky stats set
    // here are the ones that hold.
    enemy.ChangeEnemyType(Enemy.EnemyType.tanky);
    level.Play(Frame);
    Assert.Equal(12, enemy.health);
    Assert.Equal(2f, Private<float>(enemy, "movementSpeed"));
  }
}
