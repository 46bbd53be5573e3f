/*
 * Spawns one or two obstacles ahead of a target, in distinct random lanes. SpawnObstacle rolls a
 * first lane three ways, then about half the time adds a second in one of the two remaining lanes.
 * Spawn instantiates the chosen prefab under this object and offsets it in z and x. Awake exposes
 * obstacleOffset through the static Offset.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ObstacleSpawner : MonoBehaviour
{
    private static float offset;

    public GameObject[] obstaclePrefabs;                    // Obstacle prefab list
    public float obstacleRightOffset;
    public float obstacleLeftOffset;
    public float obstacleOffset;                            // Spawn offset

    #region Public Variables

    /// <summary>
    /// Static, so with several spawners it holds the obstacleOffset of whichever one ran Awake
    /// last.
    /// </summary>
    public static float Offset { get { return offset; } }

    #endregion Public Variables

    #region Monobehaviour callbacks

    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// </summary>
    private void Awake()
    {
        offset = obstacleOffset;
    }

    /// <summary>
    /// Start is called just before any of the
    /// Update methods is called the first time.
    /// </summary>
    private void Start()
    {
        // Seeds Unity's global generator with day of month times current second. For example, day
        // 12 at second 30 gives 360, and second 0 always gives 0.
        UnityEngine.Random.seed = (DateTime.Now.Day * DateTime.Now.Second);
    }

    private void OnDestroy()
    {
        for (int i = 0; i < obstaclePrefabs.Length; ++i)
        {
            obstaclePrefabs[i] = null;
        }
        obstaclePrefabs = null;
    }

    #endregion Monobehaviour callbacks

    #region Public Methods

    public void SpawnObstacle(Transform targetTransform,VECharacterController.Lanes lane)
    {
		// r picks the first obstacle's prefab, p its lane, and p2 the second obstacle's lane.
		int r = UnityEngine.Random.Range(0, obstaclePrefabs.Length);
		float p = UnityEngine.Random.value;
        float p2 = UnityEngine.Random.value;
        List<VECharacterController.Lanes> lanesRemaining = new List<VECharacterController.Lanes>();
        lanesRemaining.Add(VECharacterController.Lanes.LEFT);
        lanesRemaining.Add(VECharacterController.Lanes.MIDDLE);
        lanesRemaining.Add(VECharacterController.Lanes.RIGHT);

        // Random.value lies in [0,1], so below 0.33 gives LEFT, below 0.66 gives MIDDLE, and the
        // rest gives RIGHT.
        if(p >= 0f && p < 0.33f)
        {
            lane = lanesRemaining[0];
            // Removing the used lane leaves two entries, so a second obstacle never shares the
            // first one's lane.
            lanesRemaining.RemoveAt(0);
            Spawn(r,lane,targetTransform);
        }
        else if(p >= 0.33f && p < 0.66f)
        {
            lane = lanesRemaining[1];
            lanesRemaining.RemoveAt(1);
            Spawn(r,lane,targetTransform);
        }
        else
        {
            lane = lanesRemaining[2];
            lanesRemaining.RemoveAt(2);
            Spawn(r,lane,targetTransform);
        }

        // p2 below 0.5 takes the first remaining lane, otherwise the second. Example: first lane
        // MIDDLE leaves [LEFT, RIGHT], and p2 0.7 puts the second obstacle on RIGHT.
        if(UnityEngine.Random.value > 0.5f)
        {
            // A fresh roll, so both obstacles may still use the same prefab.
            r = UnityEngine.Random.Range(0, obstaclePrefabs.Length);
            if (p2 >= 0f && p2 < 0.5f)
            {
                lane = lanesRemaining[0];
                lanesRemaining.RemoveAt(0);
                Spawn(r, lane, targetTransform);
            }
            else
            {
                lane = lanesRemaining[1];
                lanesRemaining.RemoveAt(1);
                Spawn(r, lane, targetTransform);
            }
        }
    }

    #endregion Public Methods

    #region Protected Methods

    /// <summary>
    /// Puts the obstacle obstacleOffset units toward negative z from the target, then shifts local
    /// x by the lane's offset, leaving MIDDLE centred. Each prefab needs an Obstacle component for
    /// the Lane assignment.
    /// </summary>
    protected virtual void Spawn(int index, VECharacterController.Lanes lane, Transform targetTransform)
    {
        Transform obstacle = ElletecHelper.InstantiatePrefabFromGameObject<Transform>(obstaclePrefabs[index], this.gameObject);
        obstacle.GetComponent<Obstacle>().Lane = lane;
        obstacle.position = targetTransform.position - Vector3.forward * obstacleOffset;
        switch (lane)
        {
            case VECharacterController.Lanes.LEFT:
                obstacle.localPosition -= (Vector3.right*obstacleLeftOffset);
                break;
            case VECharacterController.Lanes.MIDDLE:
                break;
            case VECharacterController.Lanes.RIGHT:
                obstacle.localPosition += (Vector3.right*obstacleRightOffset);
                break;
        }
    }

    #endregion Protected Methods
}
