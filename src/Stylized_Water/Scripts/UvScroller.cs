/*
 * Scrolls a material's main texture offset at speedX and speedY units per second, and restores the
 * starting offset when the component is disabled.
 */
using UnityEngine;

namespace FlatKit
{
    public class UvScroller : MonoBehaviour
    {
        public Material targetMaterial;
        public float speedX;
        public float speedY;

        private Vector2 offset;
        private Vector2 initOffset;

        void Start()
        {
            offset = targetMaterial.mainTextureOffset;
            initOffset = targetMaterial.mainTextureOffset;
        }

        /// <summary>
        /// Puts back the offset captured in Start, leaving the material as it was found.
        /// </summary>
        void OnDisable()
        {
            targetMaterial.mainTextureOffset = initOffset;
        }

        void Update()
        {
            offset.x += speedX * Time.deltaTime;
            offset.y += speedY * Time.deltaTime;
            targetMaterial.mainTextureOffset = offset;
        }
    }
}
