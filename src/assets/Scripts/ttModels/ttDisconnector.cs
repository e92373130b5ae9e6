/*
 * Tracks how far the disconnector sits along its bounds. The value comes from a push point whose
 * placement depends on the slide and trigger states, and isDisconnected is recomputed every frame
 * from that position.
 */
using UnityEngine;
using Assets.Scripts;

namespace Assets.Scripts
{
public class ttDisconnector : DetailController {

	public bool isDisconnected;

    public DetailController disconnectorPushPoint;
    public GameObject disconnectorPushPointAssist;

    ttSlide slideObj;
    ttTrigger triggerObj;

	public override void onStart ()
	{
        base.onStart();
        slideObj = ((ttGameCtrl)game).slideObj; 
        triggerObj = ((ttGameCtrl)game).triggerObj;
	}

    public override void onAllDetach()
    {
        isDisconnected = false;
    }
    public override void onAllAttach()
    {
        base.onAllAttach();
        isDisconnected = false;
    }


    public override void onUpdate()
    {
        base.onUpdate();
        if (slideObj.state == ttSlide.State.detached)
        {
            // With the slide removed, the push point goes back to the start of its bounds.
            disconnectorPushPoint.transform.position = disconnectorPushPoint.moveBoundsObj.transform.position;
        }
        else
        {
            // With the trigger pushed, the disconnector jumps to the end of its bounds once the
            // assist marker is in negative x of the push point's end child.
            if(triggerObj.state == ttTrigger.State.pushed)
            {
                if (getLocalRelativePosition(disconnectorPushPointAssist.transform.position, disconnectorPushPoint.moveBoundsObj.transform.GetChild(0).transform.position).x < 0)
                {
                    setInCurrentBoundsPercentPosition(1);
                }
            }
            else if (triggerObj.state == ttTrigger.State.blocked)
            {
                // With the trigger blocked, the push point follows the assist marker clamped to
                // its bounds, and the disconnector copies its fraction; 0.4 along the push point's
                // bounds puts this at 0.4.
                disconnectorPushPoint.transform.position = disconnectorPushPointAssist.transform.position;
                disconnectorPushPoint.keepInBounds();
                setInCurrentBoundsPercentPosition(disconnectorPushPoint.getInCurrentBoundsPercentPosition());
            }
            
        }
        // Only a fraction above 0.99 counts as disconnected.
        isDisconnected = getInCurrentBoundsPercentPosition() > 0.99f;
    }

}
}
