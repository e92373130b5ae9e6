/*
 * Turns mouse or touch input into grab, drag and release calls on DetailController objects, and
 * into camera pan and zoom calls on the game's camera controller. The owner must call onStart
 * before onUpdate, because onStart creates the shake detector and the drag plane that every
 * pointer position is projected onto. Each onUpdate first releases any held detail when the game
 * is over, paused or won. It then handles either desktop mouse input or handheld touches,
 * depending on the device type. touchedDetail_1 and touchedDetail_2 hold the objects grabbed by
 * the first and second pointer, and the touch camera gestures act only while both are empty.
 */
using Assets.Scripts;
using UnityEngine;

namespace Assets.Scripts
{
public class MultiTouchController : MonoBehaviour {
	/// <summary>
	/// Must be assigned; its gameState is read and sometimes switched to playing here, and its
	/// cameraCtrl receives camera moves.
	/// </summary>
	public GameController game;

	/// <summary>
	/// Detail held by the first pointer (mouse or touch 0), or null while nothing is held.
	/// </summary>
	public GameObject touchedDetail_1;
	public GameObject touchedDetail_2;
	Ray ray_to_touch;
	RaycastHit hit;
	Plane move_plane;
	float rayDistance;
	Vector3 touchPosition;
	/// <summary>
	/// Reference screen position for camera panning; each frame the pan offset is measured from it,
	/// and then it is overwritten with the current position.
	/// </summary>
	Vector3 mouseLastPos = Vector3.zero;

	ShakeDetektor shaker;

	/// <summary>
	/// Called by name through InvokeRepeating every 0.2 s, so the shake count decays by one each
	/// time.
	/// </summary>
	private void refreshShakeCount() {
		shaker.refreshShakeCount();
	}

	/// <summary>
	/// True only when more than three direction swings have been counted and the queried object is
	/// the one held by the first pointer. Because refreshShakeCount lowers the count every 0.2 s,
	/// the swings have to come in quick succession.
	/// </summary>
	public bool isShaking(GameObject touchingGameObject) {
		return (this.shaker.shakes > 3) && (touchingGameObject == this.touchedDetail_1);
	}

	public void onStart() {
		touchedDetail_1 = touchedDetail_2 = null;
		ray_to_touch = new Ray();
		hit = new RaycastHit();
		// A plane with normal Vector3.down through the origin is the world plane y = 0, and
		// grabbed details are dragged across it.
		move_plane = new Plane(Vector3.down, Vector3.zero);

		shaker = new ShakeDetektor();
		// The string must match the method name above exactly.
		InvokeRepeating("refreshShakeCount", 0.2f, 0.2f);
	}


	public void onUpdate() {

		// When play stops, every held detail gets onTouchUp and its reference is cleared before
		// any input is read.
		if (((this.game.gameState == GameController.GameState.game_over)
			|| (this.game.gameState == GameController.GameState.paused))
			|| (this.game.gameState == GameController.GameState.win)
		) {
			if (touchedDetail_1) {
				this.touchedDetail_1.GetComponent<DetailController>().onTouchUp();
				this.touchedDetail_1 = null;
			}
			if (touchedDetail_2) {
				this.touchedDetail_2.GetComponent<DetailController>().onTouchUp();
				this.touchedDetail_2 = null;
			}
		}


		// Unity Editor Mouse Control
		if (SystemInfo.deviceType != DeviceType.Handheld) {
			// First Touch Down
			if (Input.GetButtonDown("Fire1")) {
				// A grab can start only while playing or waiting to start, and the first
				// successful grab in waiting_start switches the state to playing.
				if (
					(this.game.gameState == GameController.GameState.playing)
					|| (this.game.gameState == GameController.GameState.waiting_start)
				) {
					ray_to_touch =
						Camera.main.ScreenPointToRay(Input.mousePosition);
					// The ray reaches at most 20 units and tests only layer 8 (mask 1 << 8); on a
					// miss, touchedDetail_1 keeps its value.
					if (Physics.Raycast(ray_to_touch, out hit, 20f, 1 << 8)) {
						if (this.game.gameState == GameController.GameState.waiting_start) {
							this.game.gameState = GameController.GameState.playing;
						}
						touchedDetail_1 = hit.collider.gameObject;
						// The detail receives two points with pointer index 1: where the ray meets
						// the y = 0 plane, and hit.point on its own surface.
						move_plane.Raycast(ray_to_touch, out rayDistance);
						touchPosition = ray_to_touch.GetPoint(rayDistance);
						touchedDetail_1.GetComponent<DetailController>().onTouchDown(touchPosition, hit.point, 1);
					}
				}
			}

			// First Touch Move
			if (Input.GetButton ("Fire1")) {
				if(touchedDetail_1) {
					// Shake detection works on raw screen pixels, not on world points.
					this.shaker.onTouch(Input.mousePosition);

					touchPosition = GetTouchToMovePlanePoint(Input.mousePosition);
					touchedDetail_1.GetComponent<DetailController>().onTouch (touchPosition);
				}
			}

			// First Touch Up
			if (Input.GetButtonUp ("Fire1")) {
				if (touchedDetail_1) {
					this.shaker.onTouchUp();

					touchedDetail_1.GetComponent<DetailController> ().onTouchUp ();
					touchedDetail_1 = null;
				}
			}


			// Right-button panning: the press only stores the start position. Each held frame
			// passes the world-space offset between the current and previous pointer positions to
			// MoveSpeed, then stores the current position, so each offset covers one frame.
			if (Input.GetMouseButtonDown(1)) {
				mouseLastPos = Input.mousePosition;
			} else if (Input.GetMouseButton(1)) {
				// MoveCameraByTouch
				game.cameraCtrl.MoveSpeed(
					GetTwoTouchesDist(Input.mousePosition, mouseLastPos), 
					Time.deltaTime * 120f
				);
				mouseLastPos = Input.mousePosition;
			}

			if (Input.mousePresent) {
				// The scroll delta goes straight to Zoom; with no scrolling it is 0.
				game.cameraCtrl.Zoom (Input.mouseScrollDelta.y);
			}
		}

		// Handheld Multi-Touch Control
		if (SystemInfo.deviceType == DeviceType.Handheld) {

			// First Touch Down
			if (Input.touchCount > 0) {
				// Touch 0 uses the same grab logic as the mouse, with pointer index 1.
				if (Input.GetTouch(0).phase == TouchPhase.Began) {
					if (
						(this.game.gameState == GameController.GameState.playing)
						|| (this.game.gameState == GameController.GameState.waiting_start)
					) {
						ray_to_touch = 
							Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
						if (Physics.Raycast(ray_to_touch, out hit, 20f, 1 << 8)) {
							if (this.game.gameState == GameController.GameState.waiting_start) {
								this.game.gameState = GameController.GameState.playing;
							}
							touchedDetail_1 = hit.collider.gameObject;
							move_plane.Raycast(ray_to_touch, out rayDistance);
							touchPosition = ray_to_touch.GetPoint(rayDistance);
							touchedDetail_1.GetComponent<DetailController>().onTouchDown(touchPosition, hit.point, 1);
						}
					}
				}
			}


			// Second Touch Down
			if (Input.touchCount > 1) {
				// Touch 1 grabs a second detail with pointer index 2. If the ray hits the object
				// already held by touch 0, touchedDetail_2 stays null, so one detail is never
				// driven by two pointers.
				if (Input.GetTouch(1).phase == TouchPhase.Began) {
					if (
						(this.game.gameState == GameController.GameState.playing)
						|| (this.game.gameState == GameController.GameState.waiting_start)
					) {
						ray_to_touch =
							Camera.main.ScreenPointToRay (Input.GetTouch (1).position);
						if (Physics.Raycast(ray_to_touch, out hit, 20f, 1 << 8)) {
							if (this.game.gameState == GameController.GameState.waiting_start) {
								this.game.gameState = GameController.GameState.playing;
							}
							if (hit.collider.gameObject == touchedDetail_1) {
								touchedDetail_2 = null;
							} else {
								touchedDetail_2 = hit.collider.gameObject;
								move_plane.Raycast (ray_to_touch, out rayDistance);
								touchPosition = ray_to_touch.GetPoint (rayDistance);
								touchedDetail_2.GetComponent<DetailController> ().onTouchDown (touchPosition, hit.point, 2);
							}
						}
					}
				}
			}


			// First Touch Move
			if (Input.touchCount > 0) {
				// Stationary counts as well, so a held detail gets onTouch every frame even when
				// the finger does not move.
				if (Input.GetTouch(0).phase == TouchPhase.Moved ||  Input.GetTouch(0).phase == TouchPhase.Stationary) {
					if(touchedDetail_1) {
						this.shaker.onTouch(Input.mousePosition);

						touchPosition = GetTouchToMovePlanePoint(Input.GetTouch(0).position);
						touchedDetail_1.GetComponent<DetailController>().onTouch (touchPosition);
					}
				}
			}

			// Second Touch Move
			if (Input.touchCount > 1) {
				if (Input.GetTouch(0).phase == TouchPhase.Moved ||  Input.GetTouch(0).phase == TouchPhase.Stationary) {
					if (touchedDetail_2) {
						touchPosition = GetTouchToMovePlanePoint (Input.GetTouch (1).position);
						touchedDetail_2.GetComponent<DetailController> ().onTouch (touchPosition);
					}
				}
			}


			// First Touch Up
			if (Input.touchCount > 0) {
				// When touch 0 ends or is cancelled, the first detail is released and the shake
				// counter is reset.
				if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled) {
					if (touchedDetail_1) {
						this.shaker.onTouchUp();

						touchedDetail_1.GetComponent<DetailController> ().onTouchUp ();
						touchedDetail_1 = null;
					}
				}
			}

			// Second Touch Up
			if (Input.touchCount == 1) {
				// While only one touch is present, a held second detail is also released when that
				// touch ends or is cancelled.
				if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled) {
					if (touchedDetail_2) {
						touchedDetail_2.GetComponent<DetailController> ().onTouchUp ();
						touchedDetail_2 = null;
					}
				}
			}
			if (Input.touchCount > 1) {
				if (Input.GetTouch(1).phase == TouchPhase.Ended || Input.GetTouch(1).phase == TouchPhase.Canceled) {
					if (touchedDetail_2) {
						touchedDetail_2.GetComponent<DetailController> ().onTouchUp ();
						touchedDetail_2 = null;
					}
				}
			}


			// Touch panning runs only when the accelerometer camera option is off, and only while
			// neither pointer holds a detail.
			if (!PrefsController.useAccelCamera) {
				// One-finger mode pans with touch 0; otherwise the pan follows the midpoint of
				// touches 0 and 1.
				if (PrefsController.oneFingerCameraMove) {
					if (Input.touchCount > 0) {
						if (Input.GetTouch(0).phase == TouchPhase.Began) {
							if ((!this.touchedDetail_1)
								&& (!this.touchedDetail_2)
							) {
								mouseLastPos = Input.GetTouch(0).position;
							}
						}
					}
					if (Input.touchCount > 0) {
						if ((Input.GetTouch (0).phase == TouchPhase.Moved)
							|| (Input.GetTouch (0).phase == TouchPhase.Stationary)
						) {
							if ((!this.touchedDetail_1)
								&& (!this.touchedDetail_2)
							) {
								game.cameraCtrl.MoveSpeed(
									GetTwoTouchesDist (Input.GetTouch(0).position, mouseLastPos), 
									Time.deltaTime * 120f
								);
								mouseLastPos = Input.GetTouch (0).position;
							}
						}
					}
				} else {
					if (Input.touchCount > 1) {
						if (Input.GetTouch(1).phase == TouchPhase.Began) {
							if ((!this.touchedDetail_1)
								&& (!this.touchedDetail_2)
							) {
								// Midpoint p0 + (p1 - p0) / 2; for example, touches at (100, 200)
								// and (300, 400) give (200, 300).
								mouseLastPos = Input.GetTouch (0).position + 
									(Input.GetTouch(1).position - Input.GetTouch(0).position) / 2f;
							}
						}
					}
					if (Input.touchCount > 1) {
						// Any moved or stationary finger triggers the pan, so MoveSpeed is called
						// every frame of the gesture, with a zero offset while both fingers hold
						// still.
						if (
							(Input.GetTouch(0).phase == TouchPhase.Moved)
							|| (Input.GetTouch(0).phase == TouchPhase.Stationary)
							|| (Input.GetTouch(1).phase == TouchPhase.Moved)
							|| (Input.GetTouch(1).phase == TouchPhase.Stationary)
						) {
							if ((!this.touchedDetail_1)
								&& (!this.touchedDetail_2)
							) {
								game.cameraCtrl.MoveSpeed(
									GetTwoTouchesDist(
										Input.GetTouch(0).position + (Input.GetTouch(1).position - Input.GetTouch(0).position) / 2f, 
										mouseLastPos
									), 
									Time.deltaTime * 120f
								);
								mouseLastPos = Input.GetTouch(0).position + (Input.GetTouch(1).position - Input.GetTouch(0).position) / 2f;
							}
						}
					}
				}
			}

			// Pinch zoom runs whatever the pan settings above are. When the second touch begins
			// with nothing grabbed, StartZoom receives the world-space vector between the two
			// touches, and each later frame Zoom receives the current vector.
			if (Input.touchCount > 1) {
				if (Input.GetTouch(1).phase == TouchPhase.Began) {
					if ((!this.touchedDetail_1)
						&& (!this.touchedDetail_2)
					) {
						game.cameraCtrl.StartZoom(
							GetTwoTouchesDist(Input.GetTouch(0).position, Input.GetTouch(1).position)
						);
					}
				}
			}
			if (Input.touchCount > 1) {
				if (
					(Input.GetTouch(0).phase == TouchPhase.Moved)
					|| (Input.GetTouch(0).phase == TouchPhase.Stationary)
				) {
					if ((!this.touchedDetail_1)
						&& (!this.touchedDetail_2)
					) {
						game.cameraCtrl.Zoom(GetTwoTouchesDist(Input.GetTouch(0).position, Input.GetTouch(1).position));
					}
				}
			}
		}
	}

	/// <summary>
	/// Moves y into z and zeroes y; for example, (5, 3, 0) becomes (5, 0, 3).
	/// </summary>
	private Vector3 ScreenTouchDeltaToWorld(Vector3 screenTouchDelta) {
		screenTouchDelta.z = screenTouchDelta.y;
		screenTouchDelta.y = 0f;
		return screenTouchDelta;
	}

	/// <summary>
	/// Projects a screen position onto the y = 0 plane through the main camera, and overwrites the
	/// shared ray_to_touch and rayDistance fields.
	/// </summary>
	private Vector3 GetTouchToMovePlanePoint(Vector2 touchPos) {
		ray_to_touch = Camera.main.ScreenPointToRay(touchPos);
		move_plane.Raycast (ray_to_touch, out rayDistance);
		return ray_to_touch.GetPoint (rayDistance);
	}

	/// <summary>
	/// Returns a vector, not a scalar distance: the projection of touch0 minus the projection of
	/// touch1. For example, (2, 0, 5) and (1, 0, 3) give (1, 0, 2).
	/// </summary>
	private Vector3 GetTwoTouchesDist(Vector2 touch0, Vector2 touch1) {
		return GetTouchToMovePlanePoint(touch0) - GetTouchToMovePlanePoint(touch1);
	}

	/// <summary>
	/// Counts horizontal back-and-forth swings of the pointer, measured in screen pixels.
	/// </summary>
	private class ShakeDetektor {
		private Vector2 pos1, pos2;
		private Vector2 dist;
		/// <summary>
		/// Direction the next counted swing must take: true waits for a move to the right, false
		/// for a move to the left.
		/// </summary>
		private bool positivX = true;
		public int shakes = 0;

		public ShakeDetektor() {
			pos1 = new Vector2();
			pos2 = new Vector2();
			dist = Vector2.zero;
			this.shakes = 0;
		}
		/// <summary>
		/// Decay step: re-anchors both positions at the current mouse position and lowers shakes by
		/// one, never below zero.
		/// </summary>
		public void refreshShakeCount() {
			this.onTouchDown(Input.mousePosition);
		}

		public void onTouchDown(Vector2 startPos) {
			pos2.x = pos1.x = startPos.x;
			pos2.y = pos1.y = startPos.y;
			dist = Vector2.zero;
			if (this.shakes > 0) {
				this.shakes--;
			}
		}

		/// <summary>
		/// Clears positions and count on release; positivX keeps its value, so the pending
		/// direction carries over to the next grab.
		/// </summary>
		public void onTouchUp() {
			pos2.x = pos1.x = 0;
			pos2.y = pos1.y = 0;
			dist = Vector2.zero;
			this.shakes = 0;
		}

		/// <summary>
		/// A swing counts when the pointer is more than about 7.07 pixels from the anchor (squared
		/// distance over 50) in the expected x direction. The anchor then moves to the current
		/// point and the expected direction flips. For example, from anchor (0, 0) with positivX
		/// true, reaching (8, 0) gives 64 &gt; 50 with x &gt; 0, so shakes becomes 1 and the next
		/// count needs a move to the left.
		/// </summary>
		public void onTouch(Vector2 nextPos) {
			pos2.x = nextPos.x;
			pos2.y = nextPos.y;
			dist = pos2 - pos1;
			if (positivX && (dist.sqrMagnitude > 50 ) && (dist.x > 0)) {
				shakes++;
				pos1.x = pos2.x;
				pos1.y = pos2.y;
				positivX = !positivX;
			}
			// This runs right after the first check, but it cannot count again in the same call,
			// because a count has just moved the anchor to the current point, making the distance
			// zero.
			if (!positivX && (dist.sqrMagnitude > 50 ) && (dist.x < 0)) {
				shakes++;
				pos1.x = pos2.x;
				pos1.y = pos2.y;
				positivX = !positivX;
			}
		}
	}
}
}
