/*
 * Empty marker component; Unity ensures its GameObject also has a BoxCollider.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class ShooterObstacle : MonoBehaviour 
{
}
