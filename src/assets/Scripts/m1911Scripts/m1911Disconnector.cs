/*
 * Positions the disconnector each frame from the slide and the trigger, and derives isDisconnected
 * from how far along its bounds it sits. A helper, disconnectorPushPoint, is moved to an assist
 * marker and clamped, and the disconnector copies the helper's percent position. With the slide
 * off the frame, only the helper is reset to its bounds origin.
 */
using UnityEngine;

/*
 * Контроллер разобщителя пистолета м1911
 * Утапливается затвором и отделяет спусковой крючок от шептала
 */
namespace Assets.Scripts
{
	public class m1911Disconnector : DetailController
	{
		//разобщен ли спуск с шепталом
		public bool isDisconnected;

		public DetailController disconnectorPushPoint;
		public GameObject disconnectorPushPointAssist;

		m1911Slide slideObj;
		M1911_Trigger triggerObj;

		public override void onStart()
		{
			base.onStart();
			slideObj = ((m1911GameCtrl)game).slideObj;
			triggerObj = ((m1911GameCtrl)game).triggerObj;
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

			if (slideObj.state == m1911Slide.State.detached)
			{
				disconnectorPushPoint.transform.position = disconnectorPushPoint.moveBoundsObj.transform.position;
			}
			else
			{
				if (triggerObj.state == M1911_Trigger.State.pushed)
				{
					// While the trigger is pushed, the disconnector jumps to fully depressed (1)
					// once the assist marker is on the -x side of the helper's far end; otherwise
					// it keeps its last position.
					if (getLocalRelativePosition(disconnectorPushPointAssist.transform.position, disconnectorPushPoint.moveBoundsObj.transform.GetChild(0).transform.position).x < 0)
						setInCurrentBoundsPercentPosition(1);
				}
				else
				{
					disconnectorPushPoint.transform.position = disconnectorPushPointAssist.transform.position;
					disconnectorPushPoint.keepInBounds();
					setInCurrentBoundsPercentPosition(disconnectorPushPoint.getInCurrentBoundsPercentPosition());
				}
			}

			// Anything above 99% of the bounds counts as disconnected: 0.995 does, 0.98 does not.
			isDisconnected = getInCurrentBoundsPercentPosition() > 0.99f;
		}
	}
}
