using UnityEngine;
using Assets.Scripts;

namespace Assets.Scripts
{
	/// <summary>
	/// Same scheme as the handguard, but driven by drag along local x.
	/// </summary>
	public class SR3MPSO : VSSPSO
	{
		private SR3MPriklad PrikladObj;
		
		public override void onStart ()
		{
			base.onStart ();
			// Throws InvalidCastException at start unless game is an SR3MGameController.
			PrikladObj = ((SR3MGameController) game).SR3MPrikladObj;
		}
		
		protected override void CheckState ()
		{
			// Отделение присоединение выделенной съемной части,
			// фиксированной по росту, по размаху и по горизонтали
			if (state == State.detached &&
			    getLocalMoveDirection().x < 0 &&
			    isPointCollidesFromCamera (predetachedBounds.GetComponent<Collider>(), gameObject.transform.position) &&
			    Mathf.Round(gameObject.transform.localEulerAngles.y) == toAngle.y &&
			    PrikladObj.state == SR3MPriklad.State.opened)
			{
					// Attaching also needs the stock opened. The stock in turn closes only while
					// this part is detached or inactive, so each blocks the other.
					AttachMove();
					GetComponent<AudioSource>().PlayOneShot(soundConnect);
			}
			
			// Прижатие фиксатора к основному корпусу автомата,
			// он фиксируется в этом положении в горизонтальной плоскости
			if (state == State.attached_move &&
			    getLocalMoveDirection().x > 0 &&
			    predetachedBounds.transform.position == gameObject.transform.position &&
			    Mathf.Round(gameObject.transform.localEulerAngles.y) == fromAngle.y)
			{
					Detach();
					GetComponent<AudioSource>().PlayOneShot(soundDetach);
			}

			// Присоединение фиксатора к основному корпусу при достижении им нулевой точки,
			// после этого движение цевья вверх-вниз клипсуется
			if (state == State.attached_move &&
			    getLocalMoveDirection().x < 0 &&
			    predetachedBounds.transform.GetChild(0).transform.position == gameObject.transform.position &&			    
			    Mathf.Round(gameObject.transform.localEulerAngles.y) == fromAngle.y)
			{
					Attach();
					GetComponent<AudioSource>().PlayOneShot(soundAttach);
			}
			
			// Отделение-присоединение крайнего положения фиксатора, опущенного вниз
			// После присоединения, движение цевья вверх-вниз клипсуется
			if (state == State.attached &&
			    getLocalMoveDirection().x > 0 &&
			    predetachedBounds.transform.GetChild(0).transform.position != gameObject.transform.position)
			{
					// This exit check, unlike its handguard counterpart, has no angle condition.
					AttachMove();
					GetComponent<AudioSource>().PlayOneShot(soundDisconnect);
			}			
		}
	}
}
