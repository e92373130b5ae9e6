/*
 * Moves the firing pin and fires the chambered cartridge. Fire sends the pin to the end of its
 * bounds; on arrival, the slide and the ttBulletEmmiter fire if the cartridge is in zatvor and has
 * not been fired. Otherwise the pin follows the hammer's pusher point or springs back.
 */
using UnityEngine;
using Assets.Scripts;

namespace Assets.Scripts
{
public class ttFirePin : DetailController {

    bool onFire;

    ttSlide slideObj;
    ttHammer hammerObj;
    ttBulletEmmiter BulletEmmiterObj;

    public AudioClip soundFire;

    public GameObject FiringPinPusherPoint;

	public override void onStart ()
	{
        base.onStart();
        slideObj = ((ttGameCtrl)game).slideObj;
        hammerObj = ((ttGameCtrl)game).hammerObj;
        BulletEmmiterObj = ((ttGameCtrl)game).BulletEmmiterObj;
	}

    /// <summary>
    /// This starts the forward travel; the shot itself happens only when the pin reaches its end
    /// point.
    /// </summary>
    public void Fire()
    {
        onFire = true;
        GetComponent<AudioSource>().PlayOneShot(soundFire);
    }

	public override void onUpdate ()
	{
        base.onUpdate();
        if (onFire)
        {
            springMove(transform.parent.transform.right * Time.deltaTime * ((ttGameCtrl)game).TimeScale, toAngle);
            if (transform.position == moveBoundsObj.transform.GetChild(0).transform.position)
            {
                onFire = false;
                // slide.Fire runs before the cartridge's Fire, and isBulletFired keeps a spent
                // cartridge from firing twice.
                if(BulletEmmiterObj.state == ttBulletEmmiter.State.zatvor)
                    if(!BulletEmmiterObj.isBulletFired())
                    {
                        slideObj.Fire();
                        BulletEmmiterObj.Fire();
                    }
            }
        }
        else
        {
            // The pin is pushed only when FiringPinPusherPoint is in positive x of the bounds'
            // start, the slide is not detached and the hammer is in fire or fire_back; otherwise
            // it returns along negative parent right.
            if(getLocalRelativePosition(FiringPinPusherPoint.transform.position,moveBoundsObj.transform.position).x > 0
                && slideObj.state != ttSlide.State.detached
                && (hammerObj.state == ttHammer.State.fire || hammerObj.state == ttHammer.State.fire_back))
            {
                transform.position = FiringPinPusherPoint.transform.position;
                keepInBounds();
            }
            else if(transform.position != moveBoundsObj.transform.position)
                springMove(-transform.parent.transform.right * Time.deltaTime * ((ttGameCtrl)game).TimeScale, toAngle);
        }
	}
}
}
