/*
 * A tile for ladder cells. The ladder checks in PlayerState find it by the cell at a raycast hit.
 * It carries climbing speeds of 1 to 3 and lowering speeds of 2 to 4 by default.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

namespace Rumi.Environment.Tilemap
{
    [CreateAssetMenu(menuName = "Rumi/Tiles/Climbable block")]
    public class ClimbableBlock : Tile
    {
        [SerializeField] private float minClimbingSpeed = 1f;
        [SerializeField] private float maxClimbingSpeed = 3f;
        [SerializeField] private float minLoweringSpeed = 2f;
        [SerializeField] private float maxLoweringSpeed = 4f;

        public float MinClimbingSpeed => minClimbingSpeed;
        public float MaxClimbingSpeed => maxClimbingSpeed;
        public float MinLoweringSpeed => minLoweringSpeed;
        public float MaxLoweringSpeed => maxLoweringSpeed;
    }
}
