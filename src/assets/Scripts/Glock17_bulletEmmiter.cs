/*
 * Specialises the bullet emitter for the cartridge that travels between the magazine, the slide
 * and the barrel. Its hooks keep the magazine's visible top bullet in step: it is hidden while
 * this object sits in the magazine, and shown again once the cartridge is chambered, ejected,
 * unloaded or fired. It drives the extractor, the fired-bullet flight and the magazine count, and
 * reports ejection as detaching step 2. onUpdate pulls the cartridge to ZatvorBulletPos when the
 * slide moves over it and aims it at the magazine, the barrel path or the slide bounds.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class Glock17_bulletEmmiter : BulletEmmiter
    {
        private Glock17_magazine objMagazin;
        private Glock17_slide slideObj;
        private Glock17_extractor extractorObj;
        private Glock17_bulletFired bulletFiredObj;
        private Glock17_barrel barrelObj;
        private RootDetail Glock17_rama;
        public DetailController bulletDirectionPoint;
        public GameObject bulletDirectionPointStart;
      

        override public void onStart()
        {
            base.onStart();
            objMagazin = ((Glock17GameController)game).magazineObj;
            slideObj = ((Glock17GameController)game).slideObj;
            barrelObj = ((Glock17GameController)game).barrelObj;
            extractorObj = ((Glock17GameController)game).extractorObj;
            bulletFiredObj = ((Glock17GameController)game).bulletFiredObj;
            Glock17_rama = ((Glock17GameController)game).Glock17_rama;
        }

        override public void Fire()
        {
            // After firing, only the shell stays here; the flying bullet is the separate
            // fired-bullet object.
            gameObject.GetComponent<MeshFilter>().mesh = Bullet.shellMesh;
            isFired = true;
            FireShakerObj.Shake();
            bulletFiredObj.Fire();
            objMagazin.objPodavatel.hideUpperBullet = false;
            transform.parent = Glock17_rama.transform;

        }

        override public void Unload()
        {
            base.Unload();
            objMagazin.objPodavatel.hideUpperBullet = false;
            transform.parent = Glock17_rama.transform;
        }

        override public void Emmit()
        {
            base.Emmit();
            // Ejecting resets the extractor to extracted, and the round counts as detaching step
            // 2.
            extractorObj.Extract();
            objMagazin.objPodavatel.hideUpperBullet = false;
            transform.parent = Glock17_rama.transform;
            ((Glock17GameController)game).moveDetachingProgress(2);
        }

        override public void OnMagazin()
        {
            base.OnMagazin();
            gameObject.transform.position = magazinBounds.transform.GetChild(0).transform.position;
            // The magazine's own top bullet is hidden while this object stands in its place.
            objMagazin.objPodavatel.hideUpperBullet = true;
             transform.localEulerAngles = fromAngle;
            transform.parent = Glock17_rama.transform;

        }

        override public void OnZatvor()
        {
            base.OnZatvor();
            // If the barrel is not in attached_move, the freshly chambered cartridge is ejected at
            // once.
            if (barrelObj.state != Glock17_barrel.State.attached_move)
            {
                Emmit();
            }
            transform.localEulerAngles = toAngle;
            extractorObj.OnFire();
            // One bullet leaves the magazine's count, and the cartridge is parented to the barrel.
            objMagazin.removeOneBullet();
            objMagazin.objPodavatel.hideUpperBullet = false;
            transform.parent = barrelObj.transform;
        }

        override public void onUpdate()
        {
            // Picked up from the magazine when the cartridge lies behind ZatvorBulletPos in local
            // x and the slide is moving in +x.
            if (state == State.magazin && getLocalRelativePosition(transform.position, ZatvorBulletPos.position).x < 0 && slideObj.getLocalMoveDirection().x > 0) 
            {
                if (barrelObj.state != Glock17_barrel.State.attached_move)
                {
                    transform.rotation = Quaternion.LookRotation(magazinBounds.transform.position - transform.position, transform.parent.up);
                }
                else 
                {
                    // With the barrel on the frame, the cartridge aims at the end of the direction
                    // point's bounds when the start point is ahead of it in x; otherwise the
                    // direction point is clamped and used as the target.
                    if (getLocalRelativePosition(bulletDirectionPointStart.transform.position, bulletDirectionPoint.moveBoundsObj.transform.GetChild(0).transform.position).x > 0)
                    {
                        transform.rotation = Quaternion.LookRotation(bulletDirectionPoint.moveBoundsObj.transform.GetChild(0).transform.position - transform.position, transform.parent.up);
                    }
                    else
                    {
                        bulletDirectionPoint.keepInBounds();
                        transform.rotation = Quaternion.LookRotation(bulletDirectionPoint.transform.position - transform.position, transform.parent.up);
                    }
                }
                
                gameObject.transform.position = ZatvorBulletPos.position;
                
            }
                   
            if (state == State.zatvor)
            {
                // A chambered cartridge faces zatvorBounds and stays pinned to ZatvorBulletPos.
                transform.rotation = Quaternion.LookRotation(zatvorBounds.transform.position - transform.position, transform.parent.up);
                gameObject.transform.position = ZatvorBulletPos.position;
            }
            
            // контроль следующих границ
            keepInBounds();
        }

    }
}
