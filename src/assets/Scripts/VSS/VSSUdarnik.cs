/*
 * Moves this part through the states detached, vzvod, preattached, attached and fire. onUpdate
 * moves it while touched. When released, it is pushed along -parent.right as long as
 * VSSPrujinaBoevaya is not detached. CheckState then reads the states of the other parts cached in
 * onStart. When a fired part reaches its rest point, CheckState calls ZatvornayaRama.Fire,
 * increments FireCount and reports progress.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts {
	public class VSSUdarnik : DetailController {
		public GameObject detachedBounds;
		public GameObject attachedVzvodBounds;
		public GameObject attachedBounds;
		public AudioClip soundAttach;
		public AudioClip soundConnect;
		public AudioClip soundDetach;
		
		public AudioClip soundFire;

		VSSZatvor objZatvor;
		VSSZatvornayaRama objZatvornayRama;
		VSSPrujinaBoevaya objPrujinaBoevaya;
		VSSPrujinaVozvrat objPrujinaVozvrat;

		public enum State {detached, vzvod, preattached, attached, fire}
		public State state = State.attached;
		/// <summary>
		/// FireCount counts completed fire cycles. onAllDetach and onAllAttach reset it after the
		/// base call.
		/// </summary>
		public int FireCount = 0;

		public override void onStart(){
			base.onStart ();

			objZatvor = ((VSSGameController)game).Zatvor;
			objZatvornayRama = ((VSSGameController)game).ZatvornayaRama;
			objPrujinaBoevaya = ((VSSGameController)game).PrujinaBoevaya;
			objPrujinaVozvrat = ((VSSGameController)game).PrujinaVozvrat;
		}
		
		public override void onAllDetach(){
			Detach ();
			gameObject.GetComponent<Rigidbody> ().isKinematic = false;
			
			base.onAllDetach ();
			FireCount = 0;
		}
		
		public override void onAllAttach(){
			Attach ();
			gameObject.GetComponent<Rigidbody> ().isKinematic = true;
			
			base.onAllAttach ();
			FireCount = 0;
		}

		public void Detach(){
			state = State.detached;
			moveBoundsObj = detachedBounds;
			game.moveDetachingProgress (8);
		}

		public void Vzvod(){
			state = State.vzvod;
			moveBoundsObj = attachedVzvodBounds;									
		}
		
		public void Preattach(){
			state = State.preattached;
			moveBoundsObj = attachedBounds;
			// Preattach reports 6 each time it runs. That includes each move off the rest point
			// and each touch while in vzvod or fire.
			game.moveAttachingProgress (6);
		}

		public void Attach(){
			state = State.attached;
			moveBoundsObj = attachedBounds;
			gameObject.transform.localEulerAngles = toAngle;
			gameObject.transform.position = attachedBounds.transform.GetChild (0).transform.position;
		}

		public void Fire(){
			moveBoundsObj = attachedBounds;
			// Fire only switches the state. The shot completes in CheckState when the part reaches
			// child 0 of attachedBounds.
			state = State.fire;
		}

		void CheckState(){

			if (state == State.fire && gameObject.transform.position == attachedBounds.transform.GetChild(0).transform.position) {
				Attach (); 
				objZatvornayRama.Fire();			
				if (objPrujinaVozvrat.state == VSSPrujinaVozvrat.State.attached) {
					// soundFire plays only when VSSPrujinaVozvrat is attached, but the rest of the
					// fire cycle runs either way.
					GetComponent<AudioSource> ().PlayOneShot (soundFire);
				}
				FireCount++;

				game.moveDetachingProgress (2);
			}

			if (state == State.attached &&  gameObject.transform.position != attachedBounds.transform.GetChild(0).transform.position) {
				if (getLocalMoveDirection().x > 0) {
					Preattach();
				}
			}

			if (state == State.preattached) {
				if (gameObject.transform.position == attachedBounds.transform.GetChild (0).transform.position) {
					Attach();
					GetComponent<AudioSource>().PlayOneShot (soundAttach);
				}

				if (getLocalMoveDirection().x > 0) {
					if (getLocalMoveDirection().z > 0){
						// The part can be pulled out only when it is ahead of objZatvor in local
						// x, VSSPrujinaBoevaya is out, and the drag has positive x and z.
						if( getLocalRelativePosition(transform.position, objZatvor.transform.position).x > 0 && objPrujinaBoevaya.state == VSSPrujinaBoevaya.State.detached){
						Detach();
						GetComponent<AudioSource>().PlayOneShot (soundDetach);
						}
					}
				}
			}

			if (state == State.attached || state == State.preattached) {
				if (objZatvornayRama.touchedDown) {
		
					// While ZatvornayaRama is touched, passing child 0 of attachedVzvodBounds in
					// local x switches to vzvod. That widens moveBoundsObj to attachedVzvodBounds.
					if ( getLocalRelativePosition (gameObject.transform.position , attachedVzvodBounds.transform.GetChild (0).transform.position).x > 0) {
						Vzvod ();
					}
				}
			}

			// The vzvod and fire states end only when this part is touched, which returns it to
			// preattached, or, for fire, when it reaches the rest point.
			if (state == State.vzvod || state == State.fire) {
				if(touchedDown){
					Preattach();
				}
			}

			// Reassembly needs Zatvor attached, ZatvornayaRama attached or attached_blocked,
			// PrujinaVozvrat out, the point inside child 0 of attachedVzvodBounds from the camera,
			// and a drag with negative x and z.
			if(state == State.detached && objZatvor.state == VSSZatvor.State.attached){
				if( objZatvornayRama.state == VSSZatvornayaRama.State.attached || objZatvornayRama.state == VSSZatvornayaRama.State.attached_blocked ){
					if(objPrujinaVozvrat.state == VSSPrujinaVozvrat.State.detached && isPointCollidesFromCamera(attachedVzvodBounds.transform.GetChild(0).GetComponent<Collider>(), gameObject.transform.position)){

						if(getLocalMoveDirection().x <0 && getLocalMoveDirection().z <0){
							Preattach(); 
							if( objZatvornayRama.state == VSSZatvornayaRama.State.attached_blocked){
								objZatvornayRama.Attach();
							}
							GetComponent<AudioSource>().PlayOneShot (soundConnect);
						}
					}
				}
			}

		}

		public override void onTouchUp(){
			base.onTouchUp ();
			if (state != State.detached) {
				gameObject.GetComponent<Rigidbody> ().isKinematic = true;
			} else {
				// A released loose part is non-kinematic, so physics moves it.
				gameObject.GetComponent<Rigidbody> ().isKinematic = false;
			}

		}

		public override void onUpdate(){
			base.onUpdate ();

			if (touchedDown) {
								
				if( state != State.detached){
					deltaMove(toAngle);
				} else {
					freeMove(fromAngle);
				}
			} else {
				if( objPrujinaBoevaya.state != VSSPrujinaBoevaya.State.detached){
					// The step is 55 units per second scaled by deltaTime and game.TimeScale,
					// which is about 0.92 per frame at 60 fps with TimeScale 1.
					springMove(-transform.parent.right * Time.deltaTime * 55f * game.TimeScale , toAngle);
				} else {
					keepInBounds();
				}
			}

			CheckState ();
		}

	}
}
