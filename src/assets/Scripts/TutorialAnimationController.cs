using UnityEngine;
using System.Collections;

namespace Assets.Scripts {
	public class TutorialAnimationController : MonoBehaviour {
		//контроллер игры
		public GameController game;

		//список деталей
		public ArrayList details = new ArrayList ();

		//общий старт анимации, сбор данных 
		public virtual void onStart () {
			//отключение деталей
			SetRendersActivity (false);
		}

		//изменение активности деталек в сцене
		protected void SetRendersActivity(bool isActive) {
			// Every element must be a GameObject; the foreach cast throws on anything else.
			foreach (GameObject detail in details) {
				detail.SetActive (isActive);
			}
		}

		//остановка анимации
		void StopAnimation() {
			SetRendersActivity (false);
			// Needs an Animation component on this object; otherwise GetComponent returns null and
			// Stop throws.
			gameObject.GetComponent<Animation>().Stop ();
		}

		//установка анимации и отображения текста для разборки
		public virtual void setDetachingStepAnimation (int step) {
			StopAnimation ();
		}
		//установка анимации и отображения текста для сборки
		public virtual void setAttachingStepAnimation (int step) {
			StopAnimation ();
		}
	}
}
