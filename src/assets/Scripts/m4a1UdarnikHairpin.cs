/*
 * Positions the part directly, with no per-frame logic. Attach and PreAttach both parent it to
 * AttachedParent, make it kinematic at fromAngle and disable its MeshCollider, and differ only in
 * the target position. Detach re-parents it to DetachedParent at PreAttachedPosition, turns it to
 * toAngle and enables physics and the collider.
 */
using UnityEngine;

namespace Assets.Scripts
{
	public class m4a1UdarnikHairpin : DetailController {

		public enum State
		{
			detached,
			preattached,
			attached
		}
		
		public State state = State.attached;
		
		public Transform DetachedParent;
		public Transform AttachedParent;
		
		public Transform AttachedPosition;
		public Transform PreAttachedPosition;
		
		public override void onStart()
		{
			base.onStart();
		}

		public override void onAllDetach()
		{
			Detach ();

			base.onAllDetach();
		}

		public override void onAllAttach()
		{
			Attach();

			base.onAllAttach();
		}

		public void Attach()
		{
			gameObject.transform.parent = AttachedParent;
			((Rigidbody)gameObject.GetComponent("Rigidbody")).isKinematic = true;
			// The angle is set after reparenting, so it is local to the new parent.
			transform.localEulerAngles = fromAngle;
			transform.position = AttachedPosition.position;
			((MeshCollider)gameObject.GetComponent("MeshCollider")).enabled = false;
		}

		public void PreAttach()
		{
			gameObject.transform.parent = AttachedParent;
			((Rigidbody)gameObject.GetComponent("Rigidbody")).isKinematic = true;
			transform.localEulerAngles = fromAngle;
			transform.position = PreAttachedPosition.position;
			((MeshCollider)gameObject.GetComponent("MeshCollider")).enabled = false;
		}

		public void Detach()
		{
			gameObject.transform.parent = DetachedParent;
			((Rigidbody)gameObject.GetComponent("Rigidbody")).isKinematic = false;
			transform.localEulerAngles = toAngle;
			// Detaching starts from the pre-attached spot, and physics moves the part from there.
			transform.position = PreAttachedPosition.position;
			((MeshCollider)gameObject.GetComponent("MeshCollider")).enabled = true;
		}
	}
}
