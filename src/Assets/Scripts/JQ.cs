/*
 * Runs small timed UI animations (fade, move, scale, rotate) and delayed callbacks on Bitverse GUI
 * controls from a single shared static queue. The public static methods each build a JQControl or
 * Trigger and append it to `_objects`, and any earlier action of the same kind on the same control
 * is cancelled first. Every `OnGUI` pass, JQ advances each active item by `Time.deltaTime`, fires
 * its callback once it finishes, and collects finished or cancelled items for removal. The queue
 * lists are created in `Awake`, so a JQ component must be awake before any animation method is
 * called.
 */
using UnityEngine;
using System.Collections.Generic;

using Bitverse.Unity.Gui;

public class JQ : MonoBehaviour
{
		/// <summary>
		/// Shared by every JQ instance and by the static API; it holds the pending items in the
		/// order they were queued.
		/// </summary>
		private static List<JQObject> _objects;
		/// <summary>
		/// Removal is deferred to this list so `_objects` is never changed while the loop indexes
		/// over it.
		/// </summary>
		private static List<JQObject> _removeList;


		void Awake ()
		{
				_objects = new List<JQObject> ();
				_removeList = new List<JQObject> ();
		}

		void OnGUI ()
		{
				if (_objects.Count > 0) {
						// The loop reads `_objects.Count` on each pass, so an item queued by a
						// callback in this pass is also stepped in this same pass.
						for (int i=0; i<_objects.Count; i++) {
								JQObject item = _objects [i];

								// An item whose `Loop` throws is dropped at once and its callback
								// never runs.
								try{
										if (item.isActive && !item.isCancel)
												item.Loop (Time.deltaTime);
								}catch{
										_removeList.Add (item);
										continue;
								}


								// The callback fires only on normal completion. A cancelled item
								// that is still active is removed without its callback.
								if (!item.isActive && item.callBack != null)
										item.callBack (item.control);

								if (!item.isActive || item.isCancel)
										_removeList.Add (item);
						}
				}

				if (_removeList.Count > 0) {
						foreach (JQObject item in _removeList)
								_objects.Remove (item);

						_removeList.Clear ();
				}
		}




		/// <summary>
		/// Flags matching actions so the next OnGUI pass removes them. This keeps only the newest
		/// fade, move or scale per control, while a Trigger is never matched.
		/// </summary>
		private static void CancelAction (BitControl control, string operation)
		{
				for (int i=0; i<_objects.Count; i++) {
						JQObject item = _objects [i];
						if (item is JQControl) {
								JQControl action = item as JQControl;
								if (action.control == control && action.operation == operation)
										action.isCancel = true;
						}
				}
		}







		/*
	 * Fade
	 */
		public static void Fade (BitControl control, float startOpacity, float endOpacity, float speed, JQEvent callBack = null)
		{
				// The start opacity is written at once so that the overload below measures its
				// direction from it.
				JQ.SetOpacity (control, startOpacity);

				JQ.Fade (control, endOpacity, speed, callBack);
		}



		public static void Fade (BitControl control, float endOpacity, float speed, JQEvent callBack = null)
		{
				JQControl action = new JQControl ();
				// When the control already has the target opacity, nothing is queued and the
				// callback never fires.
				action.isActive = GetOpacity (control) != endOpacity;
				action.operation = "fade";
				action.control = control;
				// The stored target is clamped to 0..1. The direction below compares against the
				// unclamped value.
				action.endValue = Geom.ApplyLimit (endOpacity, 0, 1);
				action.currentValue = GetOpacity (control);
				action.speed = speed;
				action.callBack = callBack;

				if (GetOpacity (control) > endOpacity)
						action.direction = -1;
				else if (GetOpacity (control) < endOpacity)
						action.direction = 1;


				if (action.isActive) {
						CancelAction (action.control, action.operation);

						_objects.Add (action);
						// The control is made visible so a fade-in from a hidden state shows up.
						// The fade-out branch in `Loop` hides it again when it ends at 0.
						control.Visible = true;
				}
		}




		/*
	 * Move
	 */
		public static void Move (BitControl control, Vector2 startPos, Vector2 endPos, float speed, JQEvent callBack = null, bool slowing = true)
		{
				control.Location = new Bitverse.Unity.Gui.Point (startPos);

				Move (control, endPos, speed, callBack, slowing);
		}

		public static void Move (BitControl control, Vector2 endPos, float speed, JQEvent callBack = null, bool slowing = true)
		{
				JQControl action = new JQControl ();
				// Uses exact vector equality, so a control already at `endPos` queues nothing and
				// gets no callback.
				action.isActive = control.Location.Position != endPos;
				action.operation = "move";
				action.control = control;
				action.targetPosition = endPos;
				action.currentPosition = control.Location.Position;
				action.speed = speed;
				action.callBack = callBack;
				// With `slowing` set, `Loop` lowers the per-second step as the control nears its
				// target.
				action.slowing = slowing;

				if (action.isActive) {
						CancelAction (action.control, action.operation);
						_objects.Add (action);
				}
		}




		/*
	 * Scale
	 */
		public static void Scale (BitControl control, float startScale, float endScale, float speed, JQEvent callBack = null)
		{
				JQ.SetScale (control, startScale);

				JQ.Scale (control, endScale, speed, callBack);
		}

		public static void Scale (BitControl control, float endScale, float speed, JQEvent callBack = null)
		{
				JQControl action = new JQControl ();
				action.isActive = GetScale (control) != endScale;
				action.operation = "scale";
				action.control = control;
				action.endValue = endScale;
				action.currentValue = GetScale (control);
				action.speed = speed;
				action.callBack = callBack;

				if (GetScale (control) > endScale)
						action.direction = -1;
				else if (GetScale (control) < endScale)
						action.direction = 1;


				if (action.isActive) {
						CancelAction (action.control, action.operation);
						_objects.Add (action);
				}
		}




		/*
	 * Rotate
	 */
		public static void Rotate (BitControl control, int roundCount, float speed, JQEvent callBack = null)
		{
				JQControl action = new JQControl ();
				// A `roundCount` of 0 or less queues nothing.
				action.isActive = roundCount > 0;
				action.operation = "rotate";
				action.control = control;
				// This is an absolute angle target. `Loop` rotates onward from the control's
				// current `RotationAngle` until it reaches it, so 2 rounds means stopping at 720
				// degrees.
				action.endValue = roundCount * 360;
				action.speed = speed;
				action.callBack = callBack;


				if (action.isActive) {
						CancelAction (action.control, action.operation);
						_objects.Add (action);
				}
		}








		/*
	 * Methods
	 */
		private static void __setOpacity (BitControl control, float value)
		{
				Color color = control.Color;
				color.a = Geom.ApplyLimit (value, 0, 1);
				control.SetColor (color);
		}

		/// <summary>
		/// With `applyChild` set, the same clamped alpha goes to every control that a BitWindow or
		/// BitGroup finds through `FindAllControls`. Other control types change only themselves.
		/// </summary>
		public static void SetOpacity (BitControl control, float value,bool applyChild = true)
		{
				__setOpacity (control, value);

				if (!applyChild)
						return;

				List<BitControl> childs = new List<BitControl> ();
				if (control is BitWindow)
						(control as BitWindow).FindAllControls (childs);
				else if (control is BitGroup)
						(control as BitGroup).FindAllControls (childs);
				else
						return;

				foreach(BitControl item in childs)
						__setOpacity (item, value);
		}



		public static void SetRotate (BitControl control, float value)
		{
				// The pivot is the control's own centre. For example, location (10,20) with size
				// 100x40 gives (60,40).
				Vector2 pnt = control.Location.Position;
				pnt.x += control.Size.Width / 2;
				pnt.y += control.Size.Height / 2;


				control.RotationPivot = pnt;
				control.RotationAngle = value;
		}



		public static void SetScale (BitControl control, float value)
		{
				Vector2 pnt = control.Location.Position;
				pnt.x += control.Size.Width / 2;
				pnt.y += control.Size.Height / 2;


				// A control centred in its parent is scaled around the parent's centre on that
				// axis instead.
				if (control.CenterHorizontal)
						pnt.x = control.Parent.Size.Width / 2f;
				if (control.CenterVertical)
						pnt.y = control.Parent.Size.Height / 2f;

				control.ScalePivot = pnt;
				control.Scale = new Vector2 (value, value);
		}

		public static float GetScale (BitControl control)
		{
				// Only the x component is read, because `SetScale` always writes both axes
				// equally.
				return control.Scale.x;
		}



		public static void SetSize (BitControl control, float width, float height)
		{
				control.Size = new Bitverse.Unity.Gui.Size (width, height);
		}



		public static void SetHeight (BitControl control, float value)
		{
				control.Size = new Bitverse.Unity.Gui.Size (control.Size.Width, value);
		}

		public static void SetWidth (BitControl control, float value)
		{
				control.Size = new Bitverse.Unity.Gui.Size (value, control.Size.Height);
		}



		public static float GetOpacity (BitControl control)
		{
				return control.Color.a;
		}



		/// <summary>
		/// A `field` other than "x" or "y" leaves the location unchanged, but it is still
		/// reassigned.
		/// </summary>
		public static void SetPosition (BitControl control, string field, float value)
		{
				float x = control.Location.X;
				float y = control.Location.Y;

				if (field == "x")
						x = value;
				else if (field == "y")
						y = value;

				control.Location = new Bitverse.Unity.Gui.Point (x, y);
		}


		public static void Hide (BitControl control)
		{
				control.Visible = false;
		}

		public static void Show (BitControl control)
		{
				control.Visible = true;
		}



		/// <summary>
		/// Queues a timer that fires `callBack` with `control`, which may be null, after `time`
		/// seconds of accumulated frame time.
		/// </summary>
		public static void Trigger (float time, JQEvent callBack, BitControl control = null)
		{
				Trigger action = new Trigger ();
				action.isActive = true;
				action.callBack = callBack;
				action.time = time;
				action.control = control;

				_objects.Add (action);
		}



		/// <summary>
		/// Casts a ray from the camera through the mouse position onto the horizontal plane at
		/// height `yPosition`.
		/// </summary>
		public static Vector3 ScreenToWorld (Camera cam, float yPosition = 0f)
		{
				Vector3 posMouse = Input.mousePosition;
				posMouse.z = cam.transform.position.y;

				float rayDistance = 0f;
				Vector3 point = Vector3.zero;

				Ray ray = cam.ScreenPointToRay (posMouse);
				Vector3 plane = new Vector3 (0f, yPosition, 0f);

				Plane p = new Plane (Vector3.up, plane);
				// If the ray does not hit the plane, `point` stays at the origin, so the result
				// becomes (0, yPosition, 0).
				if (p.Raycast (ray, out rayDistance))
						point = ray.GetPoint (rayDistance);

				point.y = yPosition;

				return point;
		}

		public static Vector2 ScreenToWorld2D (Camera cam, float yPosition = 0f)
		{
				Vector3 pos = JQ.ScreenToWorld (cam, yPosition);
				// Maps the world X/Z ground coordinates to a 2D vector.
				return new Vector2 (pos.x, pos.z);
		}
}

/// <summary>
/// Base queue item. `isActive` means the item is still running, and `isCancel` asks the queue to
/// drop it without a callback.
/// </summary>
public class JQObject
{
		public bool isActive = false;
		public bool isCancel = false;
		public JQEvent callBack;
		public BitControl control;


		public virtual void Loop (float deltaTime)
		{

		}
}



/// <summary>
/// One animation step type chosen by the `operation` string. `endValue` and `currentValue` serve
/// fade, scale and rotate, while the position fields serve move.
/// </summary>
public class JQControl : JQObject
{
		public string operation;
		public float speed;
		public int direction;
		public float endValue;
		public float currentValue;
		public bool slowing;
		public Vector2 targetPosition;
		public Vector2 currentPosition;

		public override void Loop (float deltaTime)
		{
				if (operation == "fade") {
						// `direction` is +1 or -1 as chosen when the action was queued, so the
						// value moves by `speed` units per second toward `endValue`.
						currentValue += speed * deltaTime * direction;

						JQ.SetOpacity (this.control, currentValue);

						if (direction == 1)
								this.isActive = currentValue < endValue;
						else
								this.isActive = currentValue > endValue;

						// Snaps to the exact target because the last step can overshoot it.
						if (!this.isActive) {
								JQ.SetOpacity (this.control, endValue);
								if (endValue == 0)
										this.control.Visible = false;
						}
				}

				if (operation == "move") {
						float delay = speed;
						Vector2 direction = (targetPosition - currentPosition).normalized;

						float distance = Vector2.Distance (targetPosition, currentPosition);
						// Within 50 units of the target the speed shrinks in proportion to the
						// distance, but never below 1. For example, with speed 500 and distance 20
						// the step is 200 per second, and at distance 100 the 1000 is clamped to
						// 500.
						if (slowing)
								delay = Mathf.Clamp (speed * distance / 50f, 1, speed);

						// The move ends once this frame's step would reach or pass the target. The
						// position is then set exactly onto it.
						this.isActive = distance > delay * deltaTime;
						if (!this.isActive) {
								currentPosition = targetPosition;
						} else {
								currentPosition += direction * delay * deltaTime;
						}

						this.control.Location = new Bitverse.Unity.Gui.Point (currentPosition);
				}

				if (operation == "scale") {
						currentValue += speed * deltaTime * direction;

						JQ.SetScale (this.control, currentValue);

						if (direction == 1)
								this.isActive = currentValue < endValue;
						else
								this.isActive = currentValue > endValue;

						if (!this.isActive)
								JQ.SetScale (this.control, endValue);
				}

				if (operation == "rotate") {
						// The angle is taken from the control each frame, not from stored state,
						// so rotation continues from whatever angle the control has.
						float angle = control.RotationAngle + speed * deltaTime;

						JQ.SetRotate (this.control, angle);

						this.isActive = angle < endValue;

						if (!this.isActive)
								JQ.SetRotate (this.control, endValue);
				}
		}
}



/// <summary>
/// A delay-only item. It counts up `deltaTime` and goes inactive when the total reaches `time`,
/// which makes the queue fire its callback.
/// </summary>
public class Trigger : JQObject
{
		public float time;
		private float _time = 0;


		public override void Loop (float deltaTime)
		{
				this._time += deltaTime;
				if (this._time >= time)
						isActive = false;
		}
}
