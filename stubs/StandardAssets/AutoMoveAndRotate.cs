// Stand-in for the Standard Assets AutoMoveAndRotate script: moves and turns its transform at a steady rate each frame.
using System;
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class AutoMoveAndRotate : MonoBehaviour
    {
        [Serializable]
        public class Vector3andSpace
        {
            public Vector3 value;
            public Space space = Space.Self;
        }

        public Vector3andSpace moveUnitsPerSecond = new Vector3andSpace();
        public Vector3andSpace rotateDegreesPerSecond = new Vector3andSpace();
        public bool ignoreTimescale;

        void Update()
        {
            float delta = ignoreTimescale ? Time.unscaledDeltaTime : Time.deltaTime;
            Vector3 move = moveUnitsPerSecond.value * delta;
            if (moveUnitsPerSecond.space == Space.Self)
            {
                transform.Translate(move);
            }
            else
            {
                transform.position += move;
            }
            transform.Rotate(rotateDegreesPerSecond.value * delta, rotateDegreesPerSecond.space);
        }
    }
}
