/*
 * Marks an object's collider with a floor type, read by the footstep sound code.
 */
using UnityEngine;

namespace ralriro.belterio.player
{
    public class Floor : MonoBehaviour
    {


        [SerializeField] private FloorType floorType;


        public FloorType FloorType => floorType;
    }
}
