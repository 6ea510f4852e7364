/*
 * Runs the player's crane. The horizontal axis orbits the camera rig and the vertical axis zooms
 * the camera. W, A, S and D move the crane on the ground plane relative to relativeTransform, and
 * Space drops a block. Ammo refills by one every 1/ammoReloadSpeed seconds, and each drop spends
 * one. blockQueue holds three upcoming prefab indices, and the magnet shows the material of the
 * front one.
 */
using System.Collections.Generic;
using UnityEngine;

public class Movement : MonoBehaviour
{
  public float cameraSpeed = 1f;
  public GameObject crane;
  public GameObject cameraParent;
  public float rotateSpeed = 3f;
  public List<GameObject> blockPrefabs = new List<GameObject>();
  public List<Material> blockMaterials = new List<Material>();
  /// <summary>
  /// Each entry indexes both blockPrefabs and blockMaterials, so the two lists are read in matching
  /// order.
  /// </summary>
  public int[] blockQueue = new int[3];
  public float ammo = 3;
  public float ammoReloadSpeed = 0.5f;
  public Camera mainCam;
  public float moveSpeed;
  public float rotationSpeed;
  public Transform relativeTransform;
  public Transform magnet;
  Renderer magnetRenderer;
  Rigidbody magnetPhysics;
  public float ammoTimer = 0f;
  // Use this for initialization
  void Start()
  {
    magnetRenderer = magnet.GetComponent<Renderer>();
    for (int i = 0; i < blockQueue.Length; i++)
    {
      // The integer Random.Range excludes the maximum, so every index fits blockPrefabs.
      blockQueue[i] = Random.Range(0, blockPrefabs.Count);
    }
    magnetRenderer.material = blockMaterials[blockQueue[0]];
  }

  void BlockQueueUpdate()
  {
    // Drops the front block at the magnet, then shifts the queue forward and draws a new last
    // entry.
    Instantiate(blockPrefabs[blockQueue[0]], magnet.position, magnet.rotation);
    blockQueue[0] = blockQueue[1];
    blockQueue[1] = blockQueue[2];
    blockQueue[2] = Random.Range(0, blockPrefabs.Count);
    magnetRenderer.material = blockMaterials[blockQueue[0]];
  }

  // Update is called once per frame
  void Update()
  {
    //camera
    cameraParent.transform.Rotate(0, Input.GetAxis("Horizontal") * cameraSpeed, 0);
    mainCam.transform.LookAt(cameraParent.transform.position);
    mainCam.transform.Translate(0, 0, Input.GetAxis("Vertical") * cameraSpeed / 5);

    //movement
    Vector3 movement = Vector3.zero;
    if (Input.GetKey(KeyCode.W))
    {
      movement += relativeTransform.forward;
    }
    if (Input.GetKey(KeyCode.S))
    {
      movement += -relativeTransform.forward;
    }
    if (Input.GetKey(KeyCode.A))
    {
      movement += -relativeTransform.right;
    }
    if (Input.GetKey(KeyCode.D))
    {
      movement += relativeTransform.right;
    }
    // Flattening before normalizing keeps speed at moveSpeed on the ground even when
    // relativeTransform is tilted, and for diagonal input too.
    movement.y = 0;

    crane.transform.position += movement.normalized * moveSpeed * Time.deltaTime;

    // Example: with ammoReloadSpeed 0.5, ammoTimer reaches 1 after 2 seconds, adding one ammo.
    ammoTimer += Time.deltaTime * ammoReloadSpeed;
    if (ammoTimer >= 1)
    {
      ammo += 1;
      ammoTimer = 0;
      Debug.Log(ammo);
    }
    if (Input.GetKeyDown(KeyCode.Space) && ammo >= 1f)
    {
      ammo -= 1;
      BlockQueueUpdate();
    }
  }
}
