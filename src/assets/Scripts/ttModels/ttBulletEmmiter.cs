/*
 * Drives a single cartridge of the tt model through magazine, chamber and firing, using part
 * references taken from the ttGameCtrl in onStart, so onStart must run before any other method
 * here. OnMagazin and OnZatvor move the cartridge between the frame and the barrel and tell the
 * magazine whether to hide its top bullet. Fire, Unload and Emmit each hand the cartridge back to
 * the frame. onUpdate steers the cartridge each frame while it is in the magazin or zatvor state
 * and clamps it with keepInBounds.
 */
using Assets.Scripts;
using UnityEngine;

namespace Assets.Scripts
{
public class ttBulletEmmiter : Assets.Scripts.BulletEmmiter {
    


    ttMagazine magazineObj;
    ttSlide slideObj;
    ttBarrel barrelObj;
    RootDetail TT_frame;
    ttBulletFired bulletFiredObj;
    ttExtractor extractorObj;
    public DetailController bulletDirectionPoint;
    public GameObject bulletDirectionPointStart;

	/// <summary>
	/// The casts assume game is a ttGameCtrl; the cached parts stay null until this runs.
	/// </summary>
	public override void onStart ()
	{
        base.onStart();
        TT_frame = ((ttGameCtrl)game).TT_frame;
        barrelObj = ((ttGameCtrl)game).barrelObj;
        slideObj = ((ttGameCtrl)game).slideObj;
        magazineObj = ((ttGameCtrl)game).magazineObj;
        bulletFiredObj = ((ttGameCtrl)game).bulletFiredObj;
        extractorObj = ((ttGameCtrl)game).extractorObj;
	}

    public override void Fire()
    {
        // The object's mesh becomes Bullet.shellMesh, while ttBulletFired animates the separate
        // projectile.
        gameObject.GetComponent<MeshFilter>().mesh = Bullet.shellMesh;
        isFired = true;
        FireShakerObj.Shake();
        bulletFiredObj.Fire();
        magazineObj.hideUpperBullet(false);
        transform.parent = TT_frame.transform;
    }
    public override void Unload()
    {
        base.Unload();
        magazineObj.hideUpperBullet(false);
        transform.parent = TT_frame.transform;
    }

    public override void Emmit()
    {
        base.Emmit();
        extractorObj.Extract();
        magazineObj.hideUpperBullet(false);
        transform.parent = TT_frame.transform;
        ((ttGameCtrl)game).moveDetachingProgress(2);
    }

    /// <summary>
    /// The cartridge snaps to the first child of magazinBounds and takes fromAngle, while the
    /// magazine hides its own top bullet so only one copy shows.
    /// </summary>
    public override void OnMagazin()
    {
        base.OnMagazin();
        gameObject.transform.position = magazinBounds.transform.GetChild(0).transform.position;
        magazineObj.hideUpperBullet(true);
        transform.localEulerAngles = fromAngle;
        transform.parent = TT_frame.transform;
    }

    public override void OnZatvor()
    {
        base.OnZatvor();
        // Outside barrel state attached_move, entering the chamber also runs Emmit, but the lines
        // after it still run, so the cartridge ends up parented to the barrel.
        if (barrelObj.state != ttBarrel.State.attached_move) 
        {
            Emmit();
        }
        transform.localEulerAngles = toAngle;
        magazineObj.removeOneBullet();
        magazineObj.hideUpperBullet(false);
        transform.parent = barrelObj.transform;
        extractorObj.Extract();
    }
    public override void onUpdate()
    {
        if (state == State.magazin)
        {
            // The steering starts only after the cartridge has passed ZatvorBulletPos in negative
            // local x and the slide is moving in positive x; after that it is pinned to
            // ZatvorBulletPos.
            if (getLocalRelativePosition(transform.position, ZatvorBulletPos.position).x < 0)
            {
                if (slideObj.getLocalMoveDirection().x > 0)
                {
                    if (barrelObj.state != ttBarrel.State.attached_move)
                    {
                        transform.rotation = Quaternion.LookRotation(magazinBounds.transform.position - transform.position, transform.parent.up);
                    }
                    else
                    {
                        // While bulletDirectionPointStart is still in positive x of the end child
                        // of the direction point's bounds, the cartridge aims at that child; past
                        // it, the direction point is clamped first and the cartridge aims at the
                        // clamped point.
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
            }
        }
        if (state == State.zatvor)
        {
            transform.rotation = Quaternion.LookRotation(zatvorBounds.transform.position - transform.position, transform.parent.up);
            gameObject.transform.position = ZatvorBulletPos.position;
        }
        // Runs in every state, so the cartridge is clamped to its bounds even when not steered.
        keepInBounds();
    }
}
}
