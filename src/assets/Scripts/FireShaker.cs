/*
 * Recoil kick: Shake tilts the object about its local x axis by shakeAngle × force from its rest
 * rotation. Update then turns it back at returnSpeed degrees per second until it matches the rest
 * rotation.
 */
using UnityEngine;

namespace Assets.Scripts
{
    // отдача выстрела: толчок объекта и возврат в исходное положение
    public class FireShaker : MonoBehaviour
    {
        public float shakeAngle = 2.0f;
        public float returnSpeed = 20.0f;

        private Quaternion restRotation;
        private bool isShaken;

        public void Shake()
        {
            Shake(1.0f);
        }

        // force < 0 толкает в обратную сторону (перевёрнутое оружие)
        public void Shake(float force)
        {
            // The rest rotation is taken only while not already shaking, so quick repeated shots
            // all kick from the same pose instead of drifting.
            if (!isShaken)
            {
                restRotation = transform.localRotation;
                isShaken = true;
            }
            transform.localRotation = restRotation * Quaternion.Euler(-shakeAngle * force, 0, 0);
        }

        void Update()
        {
            if (isShaken)
            {
                transform.localRotation = Quaternion.RotateTowards(transform.localRotation, restRotation, returnSpeed * Time.deltaTime);
                // Clearing the flag stops Update once the object is back at rest.
                isShaken = transform.localRotation != restRotation;
            }
        }
    }
}
