/*
 * Spins its own transform every frame by rotateSpeed degrees per second on each axis, in the
 * chosen Space, and stays still by default.
 */
using UnityEngine;

namespace ValteRo {
    public class SelfRotate : MonoBehaviour {
        protected Transform _target;

        protected virtual void Start() {
            _target = transform;
        }

        protected virtual void Update() {
            _target.Rotate(Time.deltaTime * rotateSpeed, this.space);
        }

        public Space space = Space.Self;
        public Vector3 rotateSpeed = Vector3.zero;
    }
}
