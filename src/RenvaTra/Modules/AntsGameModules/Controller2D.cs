using UnityEngine;

namespace RenvaTra.Modules.AntsGameModules
{
    /// <summary>
    /// Moves its object through the level's solid colliders by raycasts from the edges of its box,
    /// stopping at what it meets and recording on which sides it touched.
    /// </summary>
    public class Controller2D : MonoBehaviour
    {
        public struct CollisionInfo
        {
            public bool above, below, left, right;
        }

        public CollisionInfo collisions;

        /// <summary>
        /// The rays start this far inside the box, so a box resting on a surface still meets it.
        /// </summary>
        public float skinWidth = 0.015f;
        public int rayCount = 4;

        BoxCollider2D box;

        void Awake()
        {
            box = GetComponent<BoxCollider2D>();
        }

        /// <summary>
        /// With no horizontal move, input's direction is still probed for a wall. Platforms are not
        /// told apart, so standingOnPlatform changes nothing.
        /// </summary>
        public void Move(Vector2 moveAmount, Vector2 input, bool standingOnPlatform)
        {
            collisions = new CollisionInfo();
            Bounds bounds = box.bounds;
            float spanX = bounds.size.x - 2 * skinWidth, spanY = bounds.size.y - 2 * skinWidth;

            float directionX = Mathf.Sign(moveAmount.x != 0 ? moveAmount.x : input.x);
            float length = Mathf.Max(Mathf.Abs(moveAmount.x), skinWidth) + skinWidth;
            bool probeX = moveAmount.x != 0 || input.x != 0;
            for (int i = 0; i < rayCount && probeX; i++)
            {
                var origin = new Vector2(directionX < 0 ? bounds.min.x + skinWidth : bounds.max.x - skinWidth,
                    bounds.min.y + skinWidth + spanY * i / (rayCount - 1));
                RaycastHit2D hit = Physics2D.Raycast(origin, Vector2.right * directionX, length);
                if (hit)
                {
                    moveAmount.x = (hit.distance - skinWidth) * directionX;
                    length = hit.distance;
                    collisions.left = directionX < 0;
                    collisions.right = directionX > 0;
                }
            }

            float directionY = moveAmount.y > 0 ? 1 : -1;
            length = Mathf.Max(Mathf.Abs(moveAmount.y), skinWidth) + skinWidth;
            for (int i = 0; i < rayCount; i++)
            {
                var origin = new Vector2(bounds.min.x + skinWidth + spanX * i / (rayCount - 1) + moveAmount.x,
                    directionY < 0 ? bounds.min.y + skinWidth : bounds.max.y - skinWidth);
                RaycastHit2D hit = Physics2D.Raycast(origin, Vector2.up * directionY, length);
                if (hit)
                {
                    moveAmount.y = (hit.distance - skinWidth) * directionY;
                    length = hit.distance;
                    collisions.below = directionY < 0;
                    collisions.above = directionY > 0;
                }
            }

            transform.position += (Vector3)moveAmount;
        }
    }
}
