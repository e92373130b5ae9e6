using UnityEngine;

namespace Assets.Scripts {
	//спусковой рычаг
	public class ttTrigger : DetailController {
		public enum State {blocked=0, pushed=1};
		public State state = State.blocked;
		
		public GameObject BlockedBounds;//границы положения спускового рычага при срабатывании сира
		public GameObject PushedBounds;//границы положения спускового рычага при сработке

		public GameObject TriggerSpringBoneLookFromPoint;//точка взгляда второстепенной пружинки
		public GameObject triggerLookToPointAssist;//вспомогательная точка взгляда
		
		public DetailController triggerSpringBone;//триггерная пружина
		public DetailController triggerLookToPoint;//рычаг
		public DetailController TriggerSpringBoneLookToPoint;//второстепенная пружина, стояющая на триггере
		
		private ttSear searObj;//сир
		private ttHousing housingObj;//корпус
		
		public override void onStart() {
			base.onStart ();
			
			searObj = ((ttGameCtrl)game).searObj;
			housingObj = ((ttGameCtrl)game).housingObj;
		}
		
		public override void onAllDetach() {
			OnBlock ();
			
			base.onAllDetach ();
		}
		public override void onAllAttach() {
			OnBlock ();
			
			base.onAllAttach ();
		}

		void OnBlock() {
			state = State.blocked;
			moveBoundsObj = BlockedBounds;
		}
		void Pushed() {
			state = State.pushed;
			moveBoundsObj = PushedBounds;
		}
		
		public void OnHousingAttach() {
			OnBlock ();
			
			transform.position = PushedBounds.transform.position;
		}
		
		void MoveSprings() {//обработка положений пружинок
			TriggerSpringBoneLookToPoint.transform.position = TriggerSpringBoneLookFromPoint.transform.position;//положение точки взгляда второстепенной пружинки соответствует положению точки на спусковом рычаге
			TriggerSpringBoneLookToPoint.keepInBounds ();//второстепенная пружинка взгяла синхронизируется с границами
			triggerSpringBone.LookToPointRotate (TriggerSpringBoneLookToPoint.transform.position);//наклон триггерной пружины на второстепенную
		}
		
		void CheckState() {//обработка перехода состояний
			//спусковой рычаг переходит в положение сработки
			//1. сработка выстрела
			//2. стояние, кроме случая, если на боевом взводе и стоит предохранитель
			if(state==State.blocked) {
				if((transform.position==PushedBounds.transform.position && (getLocalMoveDirection(transform).z>0f && !searObj.isOnSafetyLock()))
				   || housingObj.state!=ttHousing.State.attached) {
					Pushed ();
				}
			}
			//если триггер в сработанном состоянии, а пользователь оттянул его обратно, то спусковой рычаг переходит в исходное положение
			if(state==State.pushed && transform.position==PushedBounds.transform.position) {
				if(getLocalMoveDirection(transform).z<0f) {
					OnBlock ();
				}
			}
		}
		
		public override void onUpdate() {
			base.onUpdate();

			if (touchedDown) {
				deltaMove(toAngle);
			}
			else {
				springMove(-transform.forward*Time.deltaTime, toAngle);
			}

			//если корпус отсоединен, то спусковой рычаг не обрабатывается 
			if(housingObj.state==ttHousing.State.attached) {
				triggerLookToPoint.transform.position = triggerLookToPointAssist.transform.position;
				triggerLookToPoint.keepInBounds();
				LookToPointRotate(triggerLookToPoint.transform.position);
			}
			else {
				triggerLookToPoint.transform.position = triggerLookToPoint.moveBoundsObj.transform.position;
			}				
			
			MoveSprings();
			
			CheckState ();
		}
	}
}
