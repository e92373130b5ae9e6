/*
 * Positions the magazine follower and a separate followerPositions object. Callers move the
 * follower to slide-stop or cartridge positions, and onUpdate(int) moves followerPositions toward
 * one of three targets, depending on whether the slide is pushing it down and whether cartridges
 * remain.
 */
using UnityEngine;
using Assets.Scripts;

namespace Assets.Scripts
{
public class ttFollower : DetailController {

    public GameObject SlideStopPusherPoint;
    public GameObject[] bulletPositions;
    public GameObject followerPositions;
    public GameObject followerPositionsPushedUp;
    public GameObject followerPositionsPushedDownWithBullets;
    public GameObject followerPositionsPushedDownWithoutBullets;

    public bool pushedDownBySlide;
    public GameObject pushedBySlidePoint;
    public Collider PushedBySlideZone;
    public ttBulletEmmiter BulletEmmiterObj;

	public override void onStart ()
	{
        base.onStart();
	}
    public void moveBySlideStop()
    {
        transform.position = SlideStopPusherPoint.transform.position;
        keepInBounds();
    }


	/// <summary>
	/// bulletNumber must be a valid index into bulletPositions. The follower moves at most
	/// deltaTime units per call, which is 1 unit per second.
	/// </summary>
	public void moveByBullets (int bulletNumber)
	{
		if (transform.position != bulletPositions[bulletNumber].transform.position)
			transform.position = Vector3.MoveTowards (transform.position,
                                                        bulletPositions [bulletNumber].transform.position, 
                                                            Time.deltaTime );
	}

    /// <summary>
    /// The follower snaps straight to the slot for ammo_size, so bulletPositions needs an entry for
    /// every count from zero up to full.
    /// </summary>
    public void Reload(int ammo_size)
    {
        transform.position = bulletPositions[ammo_size].transform.position;
    }

    /// <summary>
    /// This is an overload that takes the cartridge count from its caller, so a parameterless
    /// onUpdate call does not reach it.
    /// </summary>
    public void onUpdate(int ammo_size)
    {
        base.onUpdate();

        // The slide presses the follower only while pushedBySlidePoint is inside PushedBySlideZone
        // and the cartridge is not in the magazin state.
        pushedDownBySlide = PushedBySlideZone.bounds.Contains(pushedBySlidePoint.transform.position)
            && !(BulletEmmiterObj.state == BulletEmmiter.State.magazin);

        // Targets are approached at 60 units per second. When pushed, a count above zero and a
        // count of zero pick different targets, and a negative count moves nothing. When not
        // pushed, the target is followerPositionsPushedUp.
        if(pushedDownBySlide)
            if(ammo_size > 0)
                if (followerPositions.transform.position != followerPositionsPushedDownWithBullets.transform.position )
                    followerPositions.transform.position = Vector3.MoveTowards (followerPositions.transform.position, followerPositionsPushedDownWithBullets.transform.position, 60*Time.deltaTime    );

        if(pushedDownBySlide)
            if(ammo_size == 0)
                if (followerPositions.transform.position != followerPositionsPushedDownWithoutBullets.transform.position )
                    followerPositions.transform.position = Vector3.MoveTowards (followerPositions.transform.position, followerPositionsPushedDownWithoutBullets.transform.position, 60*Time.deltaTime    );

        if(!pushedDownBySlide)
            if (followerPositions.transform.position != followerPositionsPushedUp.transform.position )
                followerPositions.transform.position = Vector3.MoveTowards (followerPositions.transform.position, followerPositionsPushedUp.transform.position, 60*Time.deltaTime    );
    }
}
}
