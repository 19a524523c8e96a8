/*
 * Declares a behaviour with no fields and no methods.
 */
using UnityEngine;

public class PickUpItemsSpawn : MonoBehaviour
{
}
