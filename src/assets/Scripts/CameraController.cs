/*
 * Moves the game camera around the weapon. On handheld devices, Update tilts it from its rest
 * rotation by the accelerometer. MoveSpeed slides it, and the Zoom methods push it along its view
 * direction within a clamped range. Start records the pose that ResetPosition restores along with
 * zoom 0, and the two static switches apply to every instance.
 */
using UnityEngine;

namespace Assets.Scripts
{
    // перемещение и приближение игровой камеры вокруг оружия
    public class CameraController : MonoBehaviour
    {
        public float zoomSpeed = 1.0f;
        public float minZoom = -5.0f;
        public float maxZoom = 5.0f;
        public float accelAngle = 10.0f;

        private static bool useAccel = true;
        private static bool invertMove = true;

        private Vector3 startPosition;
        private Quaternion startRotation;
        private Vector3 lastTouchesDist;
        /// <summary>
        /// Total zoom offset along transform.forward, kept so that Zoom clamps the running total
        /// rather than each step.
        /// </summary>
        private float zoom;

        public static void setUseAccel(bool isUse)
        {
            useAccel = isUse;
        }

        public static void setInvertMove(bool isInvert)
        {
            invertMove = isInvert;
        }

        void Start()
        {
            startPosition = transform.position;
            startRotation = transform.rotation;
        }

        void Update()
        {
            // наклон камеры по акселерометру
            if (useAccel && SystemInfo.deviceType == DeviceType.Handheld)
            {
                // Built from startRotation every frame, so the tilt never accumulates; with
                // accelAngle 10, an acceleration y of 0.5 gives a −5° pitch.
                transform.rotation = startRotation * Quaternion.Euler(-Input.acceleration.y * accelAngle, Input.acceleration.x * accelAngle, 0);
            }
        }

        public void ResetPosition()
        {
            transform.position = startPosition;
            transform.rotation = startRotation;
            zoom = 0;
        }

        // delta: смещение точки касания в плоскости перемещения
        public void MoveSpeed(Vector3 delta, float speed)
        {
            // Dropping the y part keeps the camera at its height.
            delta.y = 0;
            if (invertMove)
            {
                delta = -delta;
            }
            // MoveTowards caps the step at speed units, so a delta longer than speed moves only
            // that far.
            transform.position = Vector3.MoveTowards(transform.position, transform.position + delta, speed);
        }

        public void StartZoom(Vector3 touchesDist)
        {
            lastTouchesDist = touchesDist;
        }

        public void Zoom(Vector3 touchesDist)
        {
            // The change in finger distance becomes the zoom delta; StartZoom must be called
            // first, otherwise the distance is measured from a zero or old vector.
            Zoom(touchesDist.magnitude - lastTouchesDist.magnitude);
            lastTouchesDist = touchesDist;
        }

        // приближение вдоль направления взгляда в пределах minZoom..maxZoom
        public void Zoom(float delta)
        {
            // With zoom 4, delta 3, zoomSpeed 1 and maxZoom 5, newZoom is 5 and the camera moves
            // only 1 unit forward.
            float newZoom = Mathf.Clamp(zoom + delta * zoomSpeed, minZoom, maxZoom);
            transform.position += transform.forward * (newZoom - zoom);
            zoom = newZoom;
        }
    }
}
