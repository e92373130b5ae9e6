/*
 * A BulletEmmiter that moves the round with the slide. onUpdate positions the round by state: it
 * follows ZatvorBulletPos in the magazin stage and PusherPoint2 in the zatvor stage. It then
 * clamps to bounds, and MoveBySlider advances the state when markers are reached. Fire swaps the
 * mesh to the shell, shakes (mirrored when flipped) and fires BulletFired and the slide.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class augBulletEmmiter : BulletEmmiter
    {
        /// <summary>
        /// Armed when ZatvorBulletPos passes magazinBounds in +x and disarmed when it returns; a
        /// round is fed on the frame it crosses back while armed.
        /// </summary>
        bool canAddBullet = false;
        public GameObject PusherPoint2;
        public GameObject RightMagazinBounds;
        public GameObject LeftMagazineBounds;

        public override void onStart()
        {
            base.onStart();
        }

        public override void Fire()
        {
            this.gameObject.GetComponent<MeshFilter>().mesh = Bullet.shellMesh;
            isFired = true;
            if (augGameCtrl.instance.rootDetail.isFlipped)
            {
                this.FireShakerObj.Shake(-1);
            }
            else
            {
                this.FireShakerObj.Shake();
            }
            augGameCtrl.instance.BulletFired.Fire();
            augGameCtrl.instance.slideObj.Fire();
        }

        public override void OnMagazin()
        {
            // Odd ammo counts use the right bounds and even ones the left; for example, 29 goes
            // right and 30 goes left.
            if (augGameCtrl.instance.magazineObj.MagazineBulletsObj.ammo_size % 2 == 1)
            {
                this.magazinBounds = this.RightMagazinBounds;
            }
            else
            {
                this.magazinBounds = this.LeftMagazineBounds;
            }
            base.OnMagazin();
            // Snaps onto the chosen bounds after the base call, and resets the rotation.
            this.gameObject.transform.position = magazinBounds.transform.position;
            transform.localEulerAngles = fromAngle;
        }

        public override void OnZatvor()
        {
            base.OnZatvor();
            transform.localEulerAngles = fromAngle;
            // Taking the round into the zatvor stage removes one from the magazine's count.
            augGameCtrl.instance.magazineObj.MagazineBulletsObj.RemoveOne();
        }

        public override void Emmit()
        {
            base.Emmit();
            // Emitting reports detaching progress step 2.
            game.moveDetachingProgress(2);
        }

        private void MoveBySlider()
        {
            if (!canAddBullet)
            {
                if (getLocalRelativePosition(this.ZatvorBulletPos.position, this.magazinBounds.transform.position).x > 0)
                {
                    this.canAddBullet = true;
                }
            }
            if (this.state == Assets.Scripts.BulletEmmiter.State.emmited && canAddBullet)
            {
                // Feeding also needs the magazine attached with ammo and the slide not detached.
                if (getLocalRelativePosition(this.ZatvorBulletPos.position, this.magazinBounds.transform.position).x < 0 &&
                    augGameCtrl.instance.magazineObj.state == augMagazine.State.attached && augGameCtrl.instance.magazineObj.MagazineBulletsObj.ammo_size > 0 &&
                    augGameCtrl.instance.slideObj.state != augSlide.State.detached)
                {
                    OnMagazin();
                }
            }
            // The round enters the zatvor stage on reaching the grandchild of the magazin bounds.
            if (this.state == State.magazin && transform.position == magazinBounds.transform.GetChild(0).GetChild(0).transform.position)
            {
                OnZatvor();
            }
            // Emitting happens at either end of zatvorBounds.
            if (this.state == State.zatvor && transform.position == zatvorBounds.transform.GetChild(0).transform.position)
            {
                Emmit();
            }
            if (this.state == State.zatvor && transform.position == zatvorBounds.transform.position)
            {
                Emmit();
            }
            // Disarms after the feed check, so the crossing frame can still feed.
            if (canAddBullet)
            {
                if (getLocalRelativePosition(this.ZatvorBulletPos.position, this.magazinBounds.transform.position).x < 0)
                {
                    this.canAddBullet = false;
                }
            }
        }

        public override void onUpdate()
        {
            // In the magazin stage, the round is ahead of ZatvorBulletPos and the slide moves -x.
            // On reaching the first child, the bounds switch to it and the tilt on axis 1 peaks
            // mid-travel: 0 and 1 give 0, 0.25 gives 0.5, and 0.5 gives 1.
            if (this.state == State.magazin)
            {
                if (getLocalRelativePosition(transform.position, ZatvorBulletPos.position).x > 0)
                {
                    if (augGameCtrl.instance.slideObj.getLocalMoveDirection().x < 0)
                    {
                        if (transform.position ==  magazinBounds.transform.GetChild(0).transform.position)
                        {
                            this.moveBoundsObj = magazinBounds.transform.GetChild(0).gameObject;
                        }
                        if (this.moveBoundsObj == magazinBounds.transform.GetChild(0).gameObject)
                        {
                            if (getInCurrentBoundsPercentPosition() < 0.5f)
                            {
                                this.setFromToAnglePercentRotation(1, getInCurrentBoundsPercentPosition() * 2.0f);
                            }
                            else
                            {
                                this.setFromToAnglePercentRotation(1, (1.0f - getInCurrentBoundsPercentPosition()) * 2.0f);
                            }
                        }
                        else
                        {
                            transform.localEulerAngles = fromAngle;
                        }
                        this.gameObject.transform.position = ZatvorBulletPos.position;
                    }
                }
            }
            if (this.state == State.zatvor)
            {
                // In the zatvor stage, the round faces the zatvorBounds origin and rides
                // PusherPoint2.
                transform.rotation = Quaternion.LookRotation(this.zatvorBounds.transform.position - this.transform.position, this.transform.parent.up);
                this.gameObject.transform.position = this.PusherPoint2.transform.position;
            }

            // Clamping runs before MoveBySlider, so the marker checks see the clamped position.
            keepInBounds();
            MoveBySlider();
        }
    }
}
