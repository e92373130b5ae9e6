/*
 * Base behaviour for a part that the player drags, turns and flings on screen, driven from outside
 * through the onStart, onTouchDown, onTouch, onTouchUp and onUpdate hooks. The touch hooks keep
 * the previous and latest touch points and store half their difference as moveDelta. The move
 * helpers (freeMove, deltaMove, springMove, copyMove) and the rotate helpers turn that state into
 * steps capped by moveSpeed and turnSpeed. keepInBounds then pulls the part back into
 * moveBoundsObj. onAllDetach restores the pose that onStart captured.
 */
using System;
using UnityEngine;

/*
 * Используется объектами, которые будут перемещаться игроком на экране
 * Данный класс имеет переменные фиксирующие перемещение, поворот и позицию в HUD
 */

namespace Assets.Scripts
{
    public class DetailController : MonoBehaviour
    {
        /// <summary>
        /// Either a collider whose box limits the part, or an object whose first child marks the
        /// far end of a line segment the part must stay on.
        /// </summary>
        public GameObject moveBoundsObj;
        public Vector3 fromAngle;
        public Vector3 toAngle;
        public AudioClip soundFallDown;
        /// <summary>
        /// Relative collision speed above which the fall-down sound plays; volume is
        /// makeSoundFallDownMulti times that speed, so a hit at speed 2 plays at 0.25 * 2 = 0.5.
        /// </summary>
        public float makeSoundFallDownForce = 0.5f;
        public float makeSoundFallDownMulti = 0.25f;
        public bool touchedDown;
        /// <summary>
        /// Found by name in onStart, so a GameObject called GameController must exist when onStart
        /// runs.
        /// </summary>
        protected GameController game;

        protected Plane move_plane;
        /// <summary>
        /// Units per second for position steps and degrees per second for rotation steps; both are
        /// scaled by Time.deltaTime each call.
        /// </summary>
        private float moveSpeed = 200;
        private float turnSpeed = 360;
        /// <summary>
        /// Heights of the two horizontal planes that freeMove projects the touch onto; onTouchDown
        /// chooses one per touch.
        /// </summary>
        public float onTouchYDelta1 = 0.3F;
        public float onTouchYDelta2 = 0.65F; 
        private Vector3 vLocalMoveDirection;
        private Vector3 vLocalRelativePosition;
        /// <summary>
        /// Pose captured once in onStart and restored by onAllDetach.
        /// </summary>
        private Vector3 startDetachedPos;
        private Vector3 StartDetachedLocalRot;

        private Vector3 touch_current;
        private Vector3 touch_next;
        /// <summary>
        /// Half the last touch step. Besides moving the part it becomes the fling force in
        /// onTouchUp, and copyMove copies it to other parts.
        /// </summary>
        private Vector3 moveDelta;
        private Vector3 tmpVector;
        /// <summary>
        /// Offset fixed at touch-down and added to the look direction in RotateToDirection, so the
        /// part does not jump to face the finger on the first frame.
        /// </summary>
        private Vector3 vTouchIntent;
        private RaycastHit[] hits;
        private Ray ray;
        private float rayDistance;

        private Plane plane;
        private Plane current_touch_plane;
        private Plane touch0_plane;
        private Plane touch1_plane;

        /// <summary>
        /// Child object placed at the grab point on touch-down, so that the grab offset follows the
        /// part as it moves.
        /// </summary>
        private GameObject touchPivotObj;

        private void OnCollisionStay(Collision collision)
        {
            foreach (ContactPoint contact in collision.contacts)
            {
                Debug.DrawRay(contact.point, contact.normal, Color.white);
            }

            // Gentle contacts below the speed threshold make no sound, because OnCollisionStay
            // fires every frame while touching.
            if(collision.relativeVelocity.magnitude > makeSoundFallDownForce)
            {
                if(GetComponent<AudioSource>())
                {
                    //звякающий звук при выстреленных патронах слишком громкий
                    if(!collision.gameObject.CompareTag("bulletShell"))
                    {
                        GetComponent<AudioSource>().PlayOneShot(soundFallDown, 
                            makeSoundFallDownMulti*collision.relativeVelocity.magnitude);
                    }
                }
            }
            // Subclass hook; it runs on every stay event, whether or not a sound played.
            OnCollision(collision);
        }

        public virtual void OnCollision(Collision collision)
        {

        }

        public void unsetTouchingLayer(bool isUnTouching)
        {
            // true puts the part on the Default layer, false on the Touching layer.
            if (isUnTouching)
            {

                gameObject.layer = LayerMask.NameToLayer("Default");
            }
            else
            {
                gameObject.layer = LayerMask.NameToLayer("Touching");
            }
        }

        public virtual void onStart()
        {
            game = GameObject.Find("GameController").GetComponent<GameController>();

            // Adds a new AudioSource each time onStart runs; spatialBlend 0 makes it play as plain
            // 2D sound regardless of position.
            gameObject.AddComponent<AudioSource>();
            gameObject.GetComponent<AudioSource>().playOnAwake = false;
            gameObject.GetComponent<AudioSource>().spatialBlend = 0;

            ray = new Ray();
            plane = new Plane();

            move_plane = new Plane(Vector3.down, Vector3.zero);

            // The pivot starts at the part's own origin and is moved to the real grab point by
            // onTouchDown.
            touchPivotObj = new GameObject("touch_pivot");
            touchPivotObj.transform.parent = gameObject.transform;
            touchPivotObj.transform.localPosition = Vector3.zero;

            // A plane with normal down through (0, d, 0) is the horizontal plane y = d, so the two
            // touch planes differ only in height.
            touch0_plane.SetNormalAndPosition(Vector3.down, new Vector3(0, onTouchYDelta1, 0));
            touch1_plane.SetNormalAndPosition(Vector3.down, new Vector3(0, onTouchYDelta2, 0));

            current_touch_plane = touch0_plane;

            // Copied into fresh vectors so later movement of the transform does not change the
            // stored start pose.
            startDetachedPos = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z);
            StartDetachedLocalRot = new Vector3(gameObject.transform.localEulerAngles.x,
                gameObject.transform.localEulerAngles.y,
                gameObject.transform.localEulerAngles.z);
        }

        public virtual void onAllDetach()
        {
            gameObject.transform.position = startDetachedPos;
            gameObject.transform.localEulerAngles = StartDetachedLocalRot;

            //если не проверять на наличие rigidbody то при остановленном выстреле из-за выполнения onAllDetach из тех деталей, которые не обладают rigidbody
            //вылетит null exception
            if (gameObject.GetComponent<Rigidbody>())
                if (!gameObject.GetComponent<Rigidbody>().isKinematic)
                {
                    gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
                    gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
                }
        }

        public virtual void onAllAttach()
        {

        }

        public Vector3 getPivot()
        {
            // A child named pivot overrides the rotation centre; without one the part turns about
            // its own position.
            if (gameObject.transform.Find("pivot"))
                return gameObject.transform.Find("pivot").position;
            return gameObject.transform.position;
        }

        public Vector3 getLocalRelativePosition(Vector3 testPoint, Vector3 anchorPoint)
        {
            return getLocalRelativePosition(transform.parent, testPoint, anchorPoint);
        }

        public Vector3 getLocalRelativePosition(Transform parent, Vector3 testPoint, Vector3 anchorPoint)
        {
            // Each axis is projected and then dotted with that same unit axis, giving the signed
            // offset along the parent's right, up and forward; with an unrotated parent, test
            // (3,1,0) and anchor (1,1,0) give (2,0,0).
            vLocalRelativePosition = Vector3.Project(testPoint - anchorPoint, parent.right);
            float x = Vector3.Dot(vLocalRelativePosition, parent.right);

            vLocalRelativePosition = Vector3.Project(testPoint - anchorPoint, parent.up);
            float y = Vector3.Dot(vLocalRelativePosition, parent.up);

            vLocalRelativePosition = Vector3.Project(testPoint - anchorPoint, parent.forward);
            float z = Vector3.Dot(vLocalRelativePosition, parent.forward);

            vLocalRelativePosition.Set(x, y, z);

            return vLocalRelativePosition;
        }

        public Vector3 getLocalMoveDirection()
        {
            return getLocalMoveDirection(transform.parent);
        }

        public Vector3 getLocalMoveDirection(Transform parent)
        {
            // Same decomposition as getLocalRelativePosition, applied to moveDelta instead of a
            // point offset.
            vLocalMoveDirection.x = Vector3.Dot(Vector3.Project(moveDelta, parent.right), parent.right);
            vLocalMoveDirection.y = Vector3.Dot(Vector3.Project(moveDelta, parent.up), parent.up);
            vLocalMoveDirection.z = Vector3.Dot(Vector3.Project(moveDelta, parent.forward), parent.forward);

            vLocalMoveDirection.Set(vLocalMoveDirection.x, vLocalMoveDirection.y, vLocalMoveDirection.z);
            return vLocalMoveDirection;
        }

        public float getTouchRotateDelta()
        {
            float delta;

            // Angle between the pivot-to-touch vectors before and after the last move, rounded to
            // 0.1 degrees; the sign comes from the cross product against the parent's up axis, and
            // the result is halved, so a 30 degree swing returns 15 or -15.
            delta = (float)(Math.Round(Vector3.Angle(touch_current - getPivot(), touch_next - getPivot()), 1));

            if (Vector3.Dot(Vector3.Cross(touch_current - getPivot(), touch_next - getPivot()),
                transform.parent.up) < 0)
                delta = -delta;

            return (delta / 2);
        }

        protected bool isPointCollidesFromCamera(Collider checkCollider, Vector3 checkPoint)
        {
            // Casts from the main camera through the point's screen position and checks up to 20
            // units against layer 9 only.
            ray = Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(checkPoint));
            hits = Physics.RaycastAll(ray, 20f, 1 << 9);
            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].collider == checkCollider)
                    return true;
            }
            return false;
        }

        public virtual void onTouchDown(Vector3 touch_position, Vector3 pivot_point, int touchIndex)
        {
            // Touch index 1 uses the lower plane (onTouchYDelta1); every other index, including 0,
            // uses touch1_plane.
            if (touchIndex == 1)
                current_touch_plane = touch0_plane;
            else
                current_touch_plane = touch1_plane;

            moveDelta = Vector3.zero;
            // Both points start at the touch-down position, so the first onTouch measures its
            // delta from where the finger landed.
            touch_next = touch_current = touch_position;

            touchPivotObj.transform.position = pivot_point;

            // Point in front of the part at the distance between grab point and pivot, minus the
            // touch point; RotateToDirection adds this back so the starting orientation is kept.
            vTouchIntent = transform.position + transform.forward * (touchPivotObj.transform.position - getPivot()).magnitude - touch_current;

            touchedDown = true;

            if (gameObject.GetComponent<Rigidbody>())
            {
                // While held the body is kinematic, so the manual position and rotation steps are
                // not fought by physics.
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }
        }

        public virtual void onTouch(Vector3 touch_position)
        {
            if (touchedDown)
            {
                touch_current = touch_next;
                touch_next = touch_position;

                // Halving damps the drag; a finger step of 0.4 units gives a moveDelta of 0.2.
                moveDelta = (touch_next - touch_current) / 2;

                Debug.DrawLine(Vector3.zero, touch_current, Color.red);
            }
        }

        public virtual void onTouchUp()
        {
            if (touchedDown)
            {
                if (gameObject.GetComponent<Rigidbody>())
                {
                    gameObject.GetComponent<Rigidbody>().isKinematic = false;
                    // Fling force is the last half-step per second times 3, applied at the grab
                    // point; moveDelta 0.02 with deltaTime 0.02 gives a force of 3, and off-centre
                    // grabs also add spin.
                    gameObject.GetComponent<Rigidbody>().AddForceAtPosition(moveDelta / Time.deltaTime * 3, touchPivotObj.transform.position);
                }

                // The touchedDown guard makes a repeated onTouchUp do nothing, so the force is
                // applied once per grab.
                touch_current = touch_next;
                moveDelta = Vector3.zero;

                touchedDown = false;
            }
        }

        public virtual void onUpdate()
        {

        }

        public void keepInBounds()
        {
            if (moveBoundsObj)
            {
                // Collider case: ClosestPointOnBounds returns the part's own position while it is
                // inside the box, so the part only moves when it is outside, by at most moveSpeed
                // * deltaTime per call.
                if(moveBoundsObj.GetComponent<Collider>()
                    && moveBoundsObj.GetComponent<Collider>().enabled
                    && moveBoundsObj.transform.childCount == 0)
                {
                    //случай moveBounds == collider без дочерних объектов
                    gameObject.transform.position = Vector3.MoveTowards(
                        gameObject.transform.position,
                        moveBoundsObj.GetComponent<Collider>().ClosestPointOnBounds(gameObject.transform.position),
                        moveSpeed * Time.deltaTime);
                }
                else if (moveBoundsObj.transform.childCount > 0)
                {
                    //случай moveBounds == отрезок до дочернего объекта

                    tmpVector = moveBoundsObj.transform.GetChild(0).position - moveBoundsObj.transform.position;

                    // Plane through the part perpendicular to the segment; casting along the
                    // segment from its start finds how far along the part lies.
                    plane.SetNormalAndPosition(tmpVector.normalized, gameObject.transform.position);

                    float boundsDistance;
                    Ray boundsRay = new Ray(moveBoundsObj.transform.position, tmpVector);
                    plane.Raycast(boundsRay, out boundsDistance);
                    // The clamp keeps the target between the start and the child; with a segment
                    // of length 2, a part lying 3 units along it is pulled to the far end.
                    boundsDistance = Mathf.Clamp(boundsDistance, 0, tmpVector.magnitude);

                    gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position,
                        boundsRay.GetPoint(boundsDistance),
                        moveSpeed * Time.deltaTime);

                    Debug.DrawLine(moveBoundsObj.transform.GetChild(0).position, moveBoundsObj.transform.position, Color.green);
                }
            }
        }

        public float getInCurrentBoundsPercentPosition()
        {
            // Expects moveBoundsObj to have at least one child; the plain distance from the start
            // is divided by the segment length, so 0.5 along a segment of length 2 gives 0.25.
            float currentBoundsMag = (transform.position - moveBoundsObj.transform.position).magnitude;
            float MaxBoundsMag = (moveBoundsObj.transform.GetChild(0).transform.position - moveBoundsObj.transform.position).magnitude;

            return currentBoundsMag / MaxBoundsMag;
        }

        public void setInCurrentBoundsPercentPosition(float percent)
        {
            if (moveBoundsObj.transform.childCount > 0)
            {
                Vector3 vPos = moveBoundsObj.transform.position;
                Vector3 vToPos = moveBoundsObj.transform.GetChild(0).transform.position - moveBoundsObj.transform.position;

                // A segment from (0,0,0) to (4,0,0) with percent 0.25 places the part at (1,0,0);
                // keepInBounds then applies the usual limits.
                transform.position = vPos + vToPos * percent;
                keepInBounds();
            }
        }

        //функция возвращает процент между двух углов рассточками по optional axes
        public float getFromToAnglePercentRotation(int axesNum)
        {
            return getFromToAnglePercentRotation(axesNum, fromAngle, toAngle);
        }

        //функция возвращает процент поворота по axes между fromAngle1 и ToAngle1
        public float getFromToAnglePercentRotation(int axesNum, Vector3 fromAngle1, Vector3 ToAngle1)
        {
            if (axesNum == 0 || axesNum == 1 || axesNum == 2)
            {
                // Fraction of the way from fromAngle1 to ToAngle1 on one local Euler axis; with 0
                // and 90 an angle of 45 gives 0.5. Local Euler angles read back in the 0 to 360
                // range, and axis numbers other than 0, 1 or 2 return 0.
                return (transform.localEulerAngles[axesNum] - fromAngle1[axesNum]) /
                    (ToAngle1[axesNum] - fromAngle1[axesNum]);
            }
            else
            {
                return 0.0F;
            }
        }

        public void setFromToAnglePercentRotation(int axesNum, float percent)
        {
            setFromToAnglePercentRotation(axesNum, fromAngle, toAngle, percent);
        }

        public void setFromToAnglePercentRotation(int axesNum, Vector3 fromAngle1, Vector3 ToAngle1, float percent)
        {
            if (axesNum == 0 || axesNum == 1 || axesNum == 2)
            {
                tmpVector = transform.localEulerAngles;
                // Linear blend on one axis only; the other two axes keep their current values, and
                // a percent outside 0 to 1 goes past the limits.
                tmpVector[axesNum] = fromAngle1[axesNum] + (ToAngle1[axesNum] - fromAngle1[axesNum]) * percent;
                transform.localEulerAngles = tmpVector;
            }
        }

        public void freeMove(Vector3 toAngle)
        {
            // Subtracting the grab offset gives the origin position that would keep the grabbed
            // point under the finger. That point is sent through the camera onto the current touch
            // plane, so the part moves at the chosen plane's height.
            tmpVector = touch_current - (touchPivotObj.transform.position - gameObject.transform.position);

            ray = Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(tmpVector));
            current_touch_plane.Raycast(ray, out rayDistance);
            tmpVector = ray.GetPoint(rayDistance);

            Move(tmpVector, toAngle);
        }

        public void deltaMove(Vector3 toAngle)
        {
            // Only the horizontal part of the drag is applied.
            tmpVector = moveDelta;
            tmpVector.y = 0;
            Move(gameObject.transform.position + tmpVector, toAngle);
        }

        //функция перемещения на некоторую дельта(springForce) силу
        public void springMove(Vector3 springForce, Vector3 toAngle)
        {
            // Storing the spring force in moveDelta lets other parts follow it through copyMove.
            moveDelta = springForce;

            Move(gameObject.transform.position + springForce, toAngle);
        }

        //разновидность springMove по расчитанной дельте другого подобного объекта
        public void copyMove(DetailController other)
        {
            moveDelta = other.moveDelta;
            // Passes the current local rotation, so only the position follows the other part.
            Move(gameObject.transform.position + moveDelta, transform.localEulerAngles);
        }

        //поведение под действием толчка
        private void Move(Vector3 toMove, Vector3 toAngle)
        {
            // Both steps are capped per frame, so a distant target is approached over several
            // frames; keepInBounds runs after each step.
            gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position,
                toMove, moveSpeed * Time.deltaTime);

            gameObject.transform.localRotation = Quaternion.RotateTowards(gameObject.transform.localRotation,
                Quaternion.Euler(toAngle), turnSpeed * Time.deltaTime);

            keepInBounds();
            if (touchedDown)
                Debug.DrawLine(touch_current, touchPivotObj.transform.position, Color.yellow);
        }

        public void Rotate()
        {
            Rotate(toAngle, fromAngle);
        }

        public void Rotate(Vector3 toAngle, Vector3 fromAngle)
        {
            // Predicted local y after this frame's turn. Inside the open range between fromAngle.y
            // and toAngle.y the part turns about its pivot; otherwise it snaps to the nearer full
            // limit pose. With limits 0 and 90, y 85 plus 10 gives 95 and snaps to toAngle.
            float posY = gameObject.transform.localEulerAngles.y + getTouchRotateDelta();

            if ((posY > fromAngle.y) && (posY < toAngle.y))
                gameObject.transform.RotateAround(getPivot(), transform.parent.up, getTouchRotateDelta());
            else
            {
                if (posY >= toAngle.y)
                    gameObject.transform.localEulerAngles = toAngle;
                else
                    gameObject.transform.localEulerAngles = fromAngle;
            }

            Debug.DrawLine(getPivot(), touch_current);
        }

        public void RotateToDirection()
        {
            // Faces the pivot-to-touch direction plus the touch-down offset, using the parent's up
            // axis.
            gameObject.transform.rotation = Quaternion.LookRotation
                (touch_current - getPivot() + vTouchIntent, transform.parent.up);

            // Snaps to the whole limit pose when the y angle reaches either end of the range.
            if (gameObject.transform.localEulerAngles.y >= toAngle.y)
            {
                gameObject.transform.localEulerAngles = toAngle;
            }
            else
                if (gameObject.transform.localEulerAngles.y <= fromAngle.y)
                    gameObject.transform.localEulerAngles = fromAngle;

            Debug.DrawLine(getPivot(), touch_current);
        }

        public void SpringRotate(float rotateSpeed, Vector3 to_angle)
        {
            // rotateSpeed is degrees per call, not scaled by deltaTime, so the turn rate depends
            // on how often this is called.
            if (gameObject.transform.localRotation != Quaternion.Euler(to_angle))
            {
                gameObject.transform.localRotation = Quaternion.RotateTowards(gameObject.transform.localRotation, Quaternion.Euler(to_angle), rotateSpeed);

                Debug.DrawLine(getPivot(), touch_current);
            }
        }

        public void LookToPointRotate(Vector3 lookToPointPosition, Vector3 vUpwards)
        {
            transform.rotation = Quaternion.LookRotation(lookToPointPosition - transform.position, vUpwards);
        }

        public void LookToPointRotate(Vector3 lookToPointPosition)
        {
            // Same as the overload above, with the parent's up axis as the upward direction.
            transform.rotation = Quaternion.LookRotation(lookToPointPosition - transform.position, transform.parent.up);
        }
    }
}
