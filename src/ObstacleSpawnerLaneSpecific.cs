/*
 * Replaces only the Spawn step, so SpawnObstacle's lane choice is kept while each lane draws from
 * its own prefab array. The index passed in is replaced by a roll over that lane's array. Only z
 * is set, obstacleOffset short of the target, so x and y stay as instantiated and no lane x offset
 * is added.
 */
using UnityEngine;

public class ObstacleSpawnerLaneSpecific : ObstacleSpawner 
{
    [SerializeField]
    protected GameObject[] leftLaneObstacles;
    [SerializeField]
    protected GameObject[] middleLanePrefabs;
    [SerializeField]
    protected GameObject[] rightLanePrefabs;

    protected override void Spawn(int index, VECharacterController.Lanes lane, Transform targetTransform)
    {
        Transform obstacle = null;
        switch (lane)
        {
            case VECharacterController.Lanes.LEFT:
                // Each lane's array must be non-empty: Random.Range(0, 0) returns 0, and indexing
                // an empty array throws.
                index = UnityEngine.Random.Range(0, leftLaneObstacles.Length);
                obstacle = ElletecHelper.InstantiatePrefabFromGameObject<Transform>(leftLaneObstacles[index], this.gameObject);
                break;
            case VECharacterController.Lanes.MIDDLE:
                index = UnityEngine.Random.Range(0, middleLanePrefabs.Length);
                obstacle = ElletecHelper.InstantiatePrefabFromGameObject<Transform>(middleLanePrefabs[index], this.gameObject);
                break;
            case VECharacterController.Lanes.RIGHT:
                index = UnityEngine.Random.Range(0, rightLanePrefabs.Length);
                obstacle = ElletecHelper.InstantiatePrefabFromGameObject<Transform>(rightLanePrefabs[index], this.gameObject);
                break;
        }
        obstacle.GetComponent<Obstacle>().Lane = lane;
        Vector3 pos = obstacle.position;
        pos.z = targetTransform.position.z - obstacleOffset;
        obstacle.position = pos;
    }
}
