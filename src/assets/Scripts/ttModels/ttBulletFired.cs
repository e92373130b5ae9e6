/*
 * Shows the projectile for one shot. It starts hidden; Fire shows it at the start of
 * moveBoundsObj, and onUpdate carries it to the first child of moveBoundsObj, firing
 * FlameEmmiterObj once on the way, then hides it again.
 */
using UnityEngine;
using Assets.Scripts;

namespace Assets.Scripts
{
public class ttBulletFired : DetailController {


	public bool onFire,onFlame;

    public FlameEmmiter FlameEmmiterObj;

	public override void onStart ()
	{
        base.onStart();
        onFire = onFlame = false;
        gameObject.SetActive(false);
	}

    public void Fire()
    {
        gameObject.SetActive(true);
        onFire = true;
        onFlame = false;
        transform.position = moveBoundsObj.transform.position;
        // The angle is reset to fromAngle on each shot, so a new shot does not start at the end
        // angle of the last one.
        transform.localEulerAngles = fromAngle;
    }
    public override void onUpdate()
    {
        base.onUpdate();
        if (onFire)
        {
            // Travel ends only when the position exactly equals the end child's position.
            if (transform.position != moveBoundsObj.transform.GetChild(0).transform.position)
            {
                // Step is parent forward × deltaTime × TimeScale × 200; at 60 fps and TimeScale 1
                // that is about 3.3 units along the axis per frame.
                springMove(transform.parent.transform.forward * Time.deltaTime * ((ttGameCtrl)game).TimeScale*200f, toAngle);
                if (!onFlame)
                {
                    // onFlame makes the flame fire once per shot, at the first frame the
                    // projectile is in positive local z of the emitter; Fire clears it for the
                    // next shot.
                    if (getLocalRelativePosition(transform.position, FlameEmmiterObj.transform.position).z > 0)
                    {
                        onFlame = true;
                        FlameEmmiterObj.Fire();
                    }
                }
            }
            else
            {
                onFire = false;
                gameObject.SetActive(false);
            }
        }
    }

}
}
