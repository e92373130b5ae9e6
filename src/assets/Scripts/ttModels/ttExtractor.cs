/*
 * Moves the extractor out to the first child of its bounds after Extract, then lets it return to
 * the start, and turns it toward lookToPoint every frame.
 */
using UnityEngine;
using Assets.Scripts;

namespace Assets.Scripts
{
public class ttExtractor : DetailController {


    public GameObject lookToPoint;
    bool isExtraction;

    public void Extract()
    {
        isExtraction = true;
    }

	public override void onUpdate ()
	{
        base.onUpdate();
        if (isExtraction)
        {
            // Step is 2 × up × deltaTime × TimeScale; extraction ends only on exact equality with
            // the end child's position.
            springMove(2f * transform.up * Time.deltaTime*((ttGameCtrl)game).TimeScale, toAngle);
            if (transform.position == moveBoundsObj.transform.GetChild(0).transform.position)
            {
                isExtraction = false;
            }
        }
        else
        {if(transform.position != moveBoundsObj.transform.position)
            springMove(-2f * transform.up * Time.deltaTime*((ttGameCtrl)game).TimeScale, toAngle);
        }

        LookToPointRotate(lookToPoint.transform.position);
	}
}
}
