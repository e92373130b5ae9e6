/*
 * Runs a touch-driven state machine for this part across six states, coordinating the parts taken
 * from m4a1GameController in onStart. Each frame, onUpdate either follows the touch or, once
 * released, uses springMove to return the part along negative x or to drive it back after a shot.
 * CheckState then updates RychagObj, changes state from positions and drag directions, and
 * advances BulletEmmiterObj's stage. Fire counts shots toward a random threshold; a jam stops the
 * return at jamPoint until a hand pull into attachedZaderjka clears it.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class m4a1ZatvornayaRama : DetailController
    {
        /// <summary>
        /// These are filled from the m4a1GameController in onStart. The other methods use them
        /// without null checks.
        /// </summary>
        m4a1Lower LowerObj;
        m4a1SpringDampfer SpringObj;
        m4a1Rychag RychagObj;
        m4a1Zaderjka ZaderjkaObj;
        m4a1Magazin MagazinObj;
        m4a1Kurok KurokObj;
        BulletEmmiter BulletEmmiterObj;
        m4a1Zatvor ZatvorObj;
        m4a1ZatvorPin ZatvorPinObj;
        m4a1Shtorka ShtorkaObj;
        public GameObject detachedBounds;
        public GameObject predetachedBounds;
        public GameObject attachedWithoutDampferBounds;
        public GameObject attachedBounds;
        public GameObject attachedPoint2;
        public GameObject jamPoint;
        public Transform RychagPoint;
        public Transform attachedPoint2Attached;
        public Transform attachedPoint2Zaderjka;

        /// <summary>
        /// Set by Fire. It is cleared when the driven-back move reaches attachedBounds or when a
        /// touch is accepted. While it is set, the spring return and the jam reset are skipped.
        /// </summary>
        public bool isFireBack = false;

        public Transform BulletPos;
        public Transform BulletOutOfMagazinPos;
        public Transform BulletEmmitPos;

        public AudioClip soundReload1;
        public AudioClip soundReload2;
        public AudioClip soundDetach;
        public AudioClip soundPreattach;
        public AudioClip soundAttach;
        /// <summary>
        /// Set on a pull from attached into attachedZaderjka and on bulk detach. The next arrival
        /// at attachedPoint2Attached plays one sound and clears it.
        /// </summary>
        private bool isSoundReload;

        /// <summary>
        /// Fire increments firecounter and sets isJam once the count reaches FIRES_TO_JAM.
        /// RefreshJam draws a new threshold and clears both.
        /// </summary>
        public bool isJam;
        public int firecounter = 0;
        public int FIRES_TO_JAM;

        public enum State { detached, predetached, attached_rotate, attachedWithoutDampfer, attachedZaderjka, attached };
        public State state = State.attached;

        public override void onStart()
        {
            base.onStart();
            // A long-range jam threshold is drawn at start. RefreshJam needs none of the
            // references fetched below.
            RefreshJam(true);

            LowerObj = ((m4a1GameController)game).LowerObj;
            SpringObj = ((m4a1GameController)game).SpringDampferObj;
            RychagObj = ((m4a1GameController)game).RychagObj;
            ZaderjkaObj = ((m4a1GameController)game).ZaderjkaObj;
            MagazinObj = ((m4a1GameController)game).MagazinObj;
            KurokObj = ((m4a1GameController)game).KurokObj;
            BulletEmmiterObj = ((m4a1GameController)game).BulletEmmiterObj;
            ZatvorObj = ((m4a1GameController)game).ZatvorObj;
            ZatvorPinObj = ((m4a1GameController)game).ZatvorPinObj;
            ShtorkaObj = ((m4a1GameController)game).ShtorkaObj;
        }

        /// <summary>
        /// Detach plays its sound here only if the state was predetached. isSoundReload is set so
        /// that a later return to attachedPoint2Attached plays a sound.
        /// </summary>
        public override void onAllDetach()
        {
            RefreshJam(true);

            Detach();
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            isSoundReload = true;

            base.onAllDetach();
        }

        /// <summary>
        /// The part is placed straight at attachedPoint2Attached, and isSoundReload is cleared so
        /// that this arrival plays no reload sound.
        /// </summary>
        public override void onAllAttach()
        {
            RefreshJam(true);

            Attach();
            transform.position = attachedPoint2Attached.transform.position;
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            isSoundReload = false;

            base.onAllAttach();
        }

        /// <summary>
        /// Random.Range with int arguments excludes the upper bound, so true gives 75 to 154 shots
        /// and false gives 17 to 54. Both branches clear the counter and the jam.
        /// </summary>
        public void RefreshJam(bool for_a_longTime)
        {
            if (for_a_longTime)
            {
                FIRES_TO_JAM = Random.Range(75, 155);
            }
            else
            {
                FIRES_TO_JAM = Random.Range(17, 55);
            }
            firecounter = 0;
            isJam = false;
        }

        /// <summary>
        /// The part becomes non-kinematic and is pushed along the parent's right axis with force
        /// 100 at its own position, then detaching progress is reported.
        /// </summary>
        public void DetachByRychag()
        {
            Detach();
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            gameObject.GetComponent<Rigidbody>().AddForceAtPosition(transform.parent.right*100, gameObject.transform.position);

            game.moveDetachingProgress(5);
        }

        /// <summary>
        /// The sound plays only when leaving predetached, so calls from other states are silent.
        /// </summary>
        public void Detach()
        {
            if (state == State.predetached)
            {
                GetComponent<AudioSource>().PlayOneShot(soundDetach);
            }
            state = State.detached;
            moveBoundsObj = detachedBounds;
        }

        /// <summary>
        /// The sound plays only when coming from detached, and entering this state sets the
        /// rotation to toAngle.
        /// </summary>
        public void Predetach()
        {
            if (state == State.detached)
            {
                GetComponent<AudioSource>().PlayOneShot(soundPreattach);
            }
            state = State.predetached;
            moveBoundsObj = predetachedBounds;
            transform.localEulerAngles = toAngle;
        }

        /// <summary>
        /// The part snaps to attachedWithoutDampferBounds and keeps its current rotation. While
        /// touched, onUpdate then turns it with Rotate.
        /// </summary>
        public void AttachRotate()
        {
            state = State.attached_rotate;
            moveBoundsObj = attachedWithoutDampferBounds;

            transform.position = attachedWithoutDampferBounds.transform.position;
        }

        public void AttachWithoutDampfer()
        {
            state = State.attachedWithoutDampfer;
            moveBoundsObj = attachedWithoutDampferBounds;

            transform.localEulerAngles = fromAngle;

            // Entering this state unloads BulletEmmiterObj.
            BulletEmmiterObj.Unload();
        }

        public void AttachZaderjka()
        {
            // The side effects run only on the move from attached: the reload sound, the possible
            // jam reset, the trigger (when LowerObj is attached) and ShtorkaObj opening. Entry
            // from attachedWithoutDampfer only sets the pose.
            if (state == State.attached)
            {
                isSoundReload = true;
                GetComponent<AudioSource>().PlayOneShot(soundReload1);
                if (isJam)
                if (!isFireBack)
                {
                    // A jam is cleared, with a short-range threshold, only on a pull by hand (this
                    // part or RychagObj touched), never during the driven-back move after a shot.
                    if (RychagObj.touchedDown || touchedDown)
                    {
                        RefreshJam(false);
                    }
                }
                if (LowerObj.state == m4a1Lower.State.attached)
                {
                    KurokObj.SetTriggerOn();
                }
                ShtorkaObj.Open();
            }

            state = State.attachedZaderjka;
            attachedPoint2.transform.position = attachedPoint2Zaderjka.transform.position;
            moveBoundsObj = attachedBounds;
            
            transform.localEulerAngles = fromAngle;
            // With an attached, empty magazine the Zaderjka is set on. CheckState then keeps the
            // part in attachedZaderjka until the Zaderjka is set_off or LowerObj is detached.
            if (MagazinObj.state == m4a1Magazin.State.attached)
                if (MagazinObj.ammo_size == 0)
            {
                ZaderjkaObj.SetOn();
            }
        }

        public void Attach()
        {
            state = State.attached;
            attachedPoint2.transform.position = attachedPoint2Attached.transform.position;
            moveBoundsObj = attachedBounds;

            transform.localEulerAngles = fromAngle;
        }

        public void Fire()
        {
            // A shot needs the part attached and sitting at the first child of attachedBounds, the
            // emitter in its zatvor stage with the bullet not yet fired, and the Zatvor attached.
            if (state == State.attached)
            if (BulletEmmiterObj.state == BulletEmmiter.State.zatvor)
            if (transform.position == attachedBounds.transform.GetChild(0).transform.position) 
            if (ZatvorObj.state == m4a1Zatvor.State.attached)
            if (!BulletEmmiterObj.isBulletFired())
            {
                BulletEmmiterObj.Fire();
                isFireBack = true;
                firecounter++;
                // For example, with FIRES_TO_JAM at 80 the 80th shot jams. Any shot with
                // ZatvorPinObj not attached jams at once. The static wasJamed flag is set as well.
                if (firecounter >= FIRES_TO_JAM || ZatvorPinObj.state != m4a1ZatvorPin.State.attached)   
                {
                    isJam = true;
                    m4a1GameController.wasJamed = true; 
                }
            }
        }

        public void MoveByRychag()
        {

            // Runs only while RychagObj is held, is not detached, and this part is not touched.
            if (!touchedDown)
            if (RychagObj.state != m4a1Rychag.State.detached)
            if (RychagObj.touchedDown)
            {
                if (state == State.attachedZaderjka)
                {
                    // attachedPoint2 follows the Rychag point, but when the relative local x from
                    // the rest point to the Rychag point is positive, it is held at the rest point
                    // of the current state.
                    if (getLocalRelativePosition(attachedPoint2Zaderjka.transform.position, RychagObj.ZatvornayaRamaPoint.transform.position).x > 0)
                    {
                        attachedPoint2.transform.position = attachedPoint2Zaderjka.transform.position;
                    }
                    else
                    {
                        attachedPoint2.transform.position = RychagObj.ZatvornayaRamaPoint.transform.position;
                        // With LowerObj not attached, attachedPoint2 is also stopped from passing
                        // attachedPoint2Zaderjka in that direction.
                        if (getLocalRelativePosition(attachedPoint2.transform.position, attachedPoint2Zaderjka.transform.position).x > 0)
                        if (LowerObj.state != m4a1Lower.State.attached)
                            attachedPoint2.transform.position = attachedPoint2Zaderjka.transform.position;
                    }
                }
                if (state == State.attached)
                {
                    if (getLocalRelativePosition(attachedPoint2Attached.transform.position, RychagObj.ZatvornayaRamaPoint.transform.position).x > 0)
                    {
                        attachedPoint2.transform.position = attachedPoint2Attached.transform.position;
                    }
                    else
                    {
                        attachedPoint2.transform.position = RychagObj.ZatvornayaRamaPoint.transform.position;
                    }
                }
                if (state != State.detached)
                {
                    // The part copies the Rychag's move only when the Rychag moves in positive x
                    // and its point is on the positive-x side of this part.
                    if (RychagObj.getLocalMoveDirection().x > 0)
                    if (getLocalRelativePosition(RychagObj.ZatvornayaRamaPoint.transform.position, transform.position).x > 0)
                    {
                        {
                            copyMove(RychagObj);
                        }
                    }
                }
            }
            // Once RychagObj is released, attachedPoint2 goes back to the rest point of attached
            // or attachedZaderjka.
            if (!RychagObj.touchedDown)
            if (state == State.attached)
            {
                attachedPoint2.transform.position = attachedPoint2Attached.transform.position;
            }
            else
            if (state == State.attachedZaderjka)
            {
                attachedPoint2.transform.position = attachedPoint2Zaderjka.transform.position;
            }
        }

        private void CheckState()
        {
            // RychagObj is updated from this part first. The state blocks below then run in order,
            // so a state set by one block is tested by the later blocks in the same frame.
            RychagObj.MoveByZatvornayaRama();

            // Attach

            if (state == State.attached)
            {                
                // Unity's Vector3 equality is approximate, so the arrival is detected once the
                // part is close to the point.
                if (transform.position == attachedPoint2Attached.transform.position)
                {
                    // soundReload2 plays when the part came back with nothing held, and
                    // soundAttach plays when this part or RychagObj is still held. Either way it
                    // plays once per pull.
                    if (isSoundReload)
                    {
                        if (!touchedDown && !RychagObj.touchedDown)
                        {
                            GetComponent<AudioSource>().PlayOneShot(soundReload2);
                        }
                        else
                        {
                            GetComponent<AudioSource>().PlayOneShot(soundAttach);
                        }
                        isSoundReload = false;
                    }

                    if (touchedDown)
                    {
                        if (getLocalMoveDirection().x < 0)
                        {
                            // A negative-x drag while seated at attachedPoint2Attached ends the
                            // touch through onTouchUp, which also makes the part kinematic.
                            onTouchUp();
                        }
                    }
                }
                // Moving in positive x, by touch or by RychagObj, to or past
                // attachedPoint2Zaderjka enters attachedZaderjka.
                if (getLocalMoveDirection().x > 0 || RychagObj.getLocalMoveDirection().x > 0)
                if (getLocalRelativePosition(transform.position, attachedPoint2Zaderjka.transform.position).x >= 0)
                {
                    AttachZaderjka();
                }
            }

            // AttachZaderjka

            if (state == State.attachedZaderjka)
            {
                // At the position of attachedBounds with LowerObj not attached, a further
                // positive-x drag enters attachedWithoutDampfer.
                if (getLocalMoveDirection().x > 0 )
                if (transform.position == attachedBounds.transform.position)
                if (LowerObj.state != m4a1Lower.State.attached)
                {
                    AttachWithoutDampfer();
                }

                // Returning to attached needs the Zaderjka set_off or LowerObj not attached, the
                // part at attachedPoint2Zaderjka, and a negative-x drag.
                if (ZaderjkaObj.state == m4a1Zaderjka.State.set_off || LowerObj.state != m4a1Lower.State.attached)
                {
                    if (transform.position == attachedPoint2Zaderjka.position)
                    if (getLocalMoveDirection().x < 0)
                    {
                        Attach();
                        game.moveAttachingProgress(3);
                    }
                }
                else
                {
                    // Otherwise the Zaderjka is switched off when the part moves in positive x off
                    // its rest point or the spring is not attached, unless an attached magazine is
                    // empty.
                    if ((transform.position != attachedPoint2Zaderjka.position && (getLocalMoveDirection().x > 0 || RychagObj.getLocalMoveDirection().x > 0)) || SpringObj.state != m4a1SpringDampfer.State.attached)
                    if (MagazinObj.state != m4a1Magazin.State.attached || MagazinObj.ammo_size != 0)
                    {
                        ZaderjkaObj.SetOff();
                    }
                }
            }

            // AttachWithoutDampfer

            if (state == State.attachedWithoutDampfer)
            {
                // A negative-x drag at attachedBounds goes back to attachedZaderjka. A drag with
                // positive x and negative z at attachedWithoutDampferBounds starts the rotation.
                if (getLocalMoveDirection().x < 0)
                if (transform.position == attachedBounds.transform.position)
                {
                    AttachZaderjka();
                }
                if (getLocalMoveDirection().x > 0)
                if (getLocalMoveDirection().z < 0)
                if (transform.position == attachedWithoutDampferBounds.transform.position)
                {
                    AttachRotate();
                }
            }

            // AttachRotate

            if (state == State.attached_rotate)
            {
                // The local y angle is rounded to whole degrees before it is compared with
                // fromAngle.y and toAngle.y, so 89.6 counts as 90.
                if (Mathf.Round(gameObject.transform.localEulerAngles.y) == fromAngle.y)
                {
                    if (getLocalMoveDirection().z > 0)
                    if (getLocalMoveDirection().x < 0)
                    {
                        AttachWithoutDampfer();
                    }
                }
                if (Mathf.Round(gameObject.transform.localEulerAngles.y) == toAngle.y)
                {
                    if (getLocalMoveDirection().z < 0)
                    if (getLocalMoveDirection().x > 0)
                    {
                        Predetach();
                    }
                }
            }

            // Predetach

            if (state == State.predetached)
            {
                // A negative-x drag at attachedWithoutDampferBounds returns to rotation. A touched
                // positive-x drag at predetachedBounds detaches the part.
                if (getLocalMoveDirection().x < 0)
                    if (transform.position == attachedWithoutDampferBounds.transform.position)
                {
                    AttachRotate();
                }
                if (touchedDown)
                        if (getLocalMoveDirection().x > 0)
                        if (transform.position == predetachedBounds.transform.position)
                {
                    Detach();
                }
            }

            // DetatePredetach

            if (state == State.detached)
                if (getLocalMoveDirection().x < 0)
                if (LowerObj.state != m4a1Lower.State.attached)
                if (isPointCollidesFromCamera(predetachedBounds.GetComponent<Collider>(), gameObject.transform.position))
            {
                // A detached part dragged in negative x into predetachedBounds, as seen from the
                // camera, with LowerObj not attached, becomes predetached.
                Predetach();
            }


            CheckBulletEmmiter();

        }

        /// <summary>
        /// Moves the emitter through its stages by comparing BulletPos with marker positions along
        /// local x. While attached it goes from magazin to zatvor. In attachedZaderjka it goes from
        /// zatvor to emmited past BulletEmmitPos, and from emmited back to magazin once the
        /// magazine holds ammo and LowerObj and the Zatvor are attached.
        /// </summary>
        private void CheckBulletEmmiter()
        {
            if (state == State.attached)
            if (BulletEmmiterObj.state == BulletEmmiter.State.magazin)
                if (getLocalRelativePosition(BulletPos.position, BulletOutOfMagazinPos.GetChild(0).transform.position).x < 0)
                {
                    BulletEmmiterObj.OnZatvor();
                }
            if (state == State.attachedZaderjka)
            {
                if (BulletEmmiterObj.state == BulletEmmiter.State.zatvor)
                if (getLocalRelativePosition(BulletPos.position, BulletEmmitPos.position).x > 0)
                {
                    BulletEmmiterObj.Emmit();
                }
                if (BulletEmmiterObj.state == BulletEmmiter.State.emmited)
                if (ZatvorObj.state == m4a1Zatvor.State.attached)
                    if (getLocalRelativePosition(BulletPos.position, BulletOutOfMagazinPos.position).x > 0)
                if (MagazinObj.state == m4a1Magazin.State.attached && MagazinObj.ammo_size > 0)
                if (LowerObj.state == m4a1Lower.State.attached)
                {
                    BulletEmmiterObj.OnMagazin();
                }
            }
        }

        public override void onTouchDown(Vector3 touch_position, Vector3 pivot_point, int touchIndex)
        {
            // A touch is ignored while RychagObj is held, so the two never drive the part
            // together. Accepting a touch cancels any driven-back move.
            if (!RychagObj.touchedDown)
            {
                base.onTouchDown(touch_position, pivot_point, touchIndex);
                isFireBack = false;
            }
        }

        public override void onTouchUp()
        {
            base.onTouchUp();

            // States other than detached become kinematic on release. A detached part keeps its
            // current physics setting.
            if (state != State.detached)
            {
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }
        }

        public override void onUpdate()
        {
            base.onUpdate();

            if (touchedDown)
            {
                // While touched, a detached part moves freely, attached_rotate rotates,
                // predetached uses deltaMove with toAngle, and every other state uses deltaMove
                // with fromAngle.
                if (state == State.detached)
                {
                    freeMove(fromAngle);
                }
                else
                if (state == State.attached_rotate)
                {
                    Rotate();
                }
                else if (state == State.predetached)
                {
                    deltaMove(toAngle);
                }
                else
                {
                    deltaMove(fromAngle);
                }
            }
            else
            {
                if (!isFireBack)
                if (state == State.attachedZaderjka)
                if (LowerObj.state == m4a1Lower.State.attached)
                if (SpringObj.state == m4a1SpringDampfer.State.attached)
                {
                    // The return step is 20 × deltaTime × TimeScale along the parent's negative
                    // right axis. At 60 fps and TimeScale 1 that is about 0.33 per frame.
                    springMove(-transform.parent.right*Time.deltaTime*20*(game.TimeScale), fromAngle);
                }
                if (!isFireBack)
                if (state == State.attached)
                if (!isJam)
                if (LowerObj.state == m4a1Lower.State.attached)
                if (SpringObj.state == m4a1SpringDampfer.State.attached)
                if (transform.position != attachedPoint2Attached.transform.position)
                {
                    springMove(-transform.parent.right * Time.deltaTime * 20 * (game.TimeScale), fromAngle);
                }
                if (!isFireBack)
                if (state == State.attached)
                if (isJam)
                if (LowerObj.state == m4a1Lower.State.attached)
                if (SpringObj.state == m4a1SpringDampfer.State.attached)
                {
                    // With a jam, the return only runs while the part is on the non-negative x
                    // side of jamPoint, and any overshoot is snapped back onto jamPoint.
                    if (getLocalRelativePosition(transform.position, jamPoint.transform.position).x >= 0)
                    {
                        springMove(-transform.parent.right * Time.deltaTime * 20 * (game.TimeScale), fromAngle);
                        if (getLocalRelativePosition(transform.position, jamPoint.transform.position).x < 0)
                        {
                            transform.position = jamPoint.transform.position;
                        }
                    }
                }
                if (isFireBack)
                {
                    if (state == State.attached || state == State.attachedZaderjka)
                    {
                        // After a shot, the part is driven along positive right at 25 × deltaTime
                        // × TimeScale until it reaches attachedBounds, which clears isFireBack.
                        springMove(transform.parent.right * Time.deltaTime * 25 * (game.TimeScale), fromAngle);
                        if (transform.position == attachedBounds.transform.position)
                        {
                            isFireBack = false;
                        }
                    }
                }
            }
            CheckState();
        }
    }
}
