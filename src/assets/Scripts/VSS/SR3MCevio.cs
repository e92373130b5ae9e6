using UnityEngine;
using Assets.Scripts;

namespace Assets.Scripts
{
	/// <summary>
	/// Handguard state machine driven by drag direction along local z. Angles are rounded to whole
	/// degrees before comparing, so the part must sit exactly on the target degree.
	/// </summary>
	public class SR3MCevio : VSSCevio
	{
		/// <summary>
		/// The four checks are separate ifs run in order, not else-ifs. If one changes state, a
		/// later check can still fire in the same call.
		/// </summary>
		protected override void CheckState ()
		{
			// Отделение-присоединение выделенной съемной части,
			// фиксированной по росту, по размаху и по горизонтали
			if (state == State.detached &&
			    getLocalMoveDirection().z < 0 &&
			    isPointCollidesFromCamera (predetachedBounds.GetComponent<Collider>(), gameObject.transform.position) &&
			    Mathf.Round(gameObject.transform.localEulerAngles.y) == toAngle.y)
			{
					AttachMove();
					GetComponent<AudioSource>().PlayOneShot(soundConnect);
			}
			
			// Прижатие цевья к основному корпусу автомата,
			// оно фиксируется в этом положении в горизонтальной плоскости
			if (state == State.attached_move &&
			    getLocalMoveDirection().z > 0 &&
			    predetachedBounds.transform.position == gameObject.transform.position &&
			    Mathf.Round(gameObject.transform.localEulerAngles.y) == fromAngle.y)
			{
					// Vector3 == in Unity is approximate, so near-equal positions also count as
					// reaching the detach point.
					Detach();
					GetComponent<AudioSource>().PlayOneShot(soundDetach);
			}
			
			// Присоединение цевья к основному корпусу при достижении им нулевой точки,
			// после этого движение цевья вверх-вниз клипсуется
			if (state == State.attached_move &&
			    getLocalMoveDirection().z < 0 &&
			    predetachedBounds.transform.GetChild(0).transform.position == gameObject.transform.position &&
			    Mathf.Round(gameObject.transform.localEulerAngles.y) == fromAngle.y)
			{
					Attach();
					GetComponent<AudioSource>().PlayOneShot(soundAttach);
			}
			
			// Отделение-присоединение крайнего положения цевья, опущенного вниз
			// После присоединения, движение цевья вверх-вниз клипсуется
			if (state == State.attached &&
			    Mathf.Round(gameObject.transform.localEulerAngles.x) == fromAngle.x &&	
			    	getLocalMoveDirection().z > 0 &&
			    	predetachedBounds.transform.GetChild(0).transform.position != gameObject.transform.position)
			{
					// Unlike the other checks, this one tests the x angle. It fires as soon as the
					// part leaves child 0's position.
					AttachMove();
					GetComponent<AudioSource>().PlayOneShot(soundDisconnect);
			}
		}
	}
}
