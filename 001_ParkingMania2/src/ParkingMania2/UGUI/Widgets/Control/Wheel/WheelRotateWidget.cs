/*
 * Steering wheel image turned by dragging around its centre, with the angle held within
 * ±MaxAngleRad. Pointer handlers set the pressed and dragging flags and pass positions to OnTouch,
 * which adds the angle swept since the previous position to AngleRad. Every change of AngleRad
 * rotates the image and derives WheelValue from it. While no finger is down, LateUpdate follows
 * device tilt or springs the wheel back to centre.
 */
using System;
using ParkingMania2.UGUI.Extension;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ParkingMania2.UGUI.Widgets.Control.Wheel
{
	public class WheelRotateWidget : AbstractWheelControlWidget, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		#region Fields

		[SerializeField]
		private Image _wheelImage;

		private float _angleRad;
		/// <summary>
		/// Default limit is 2.5π rad, i.e. 450° either way.
		/// </summary>
		private float _maxAngleRad = Mathf.PI*2.5f;

		#endregion

		#region Properties

		public float MaxAngleRad { get { return this._maxAngleRad; } set { this._maxAngleRad = value; } }

		public float AngleRad
		{
			get
			{
				return this._angleRad;
			}
			set
			{
				if(Math.Abs(this._angleRad - value) > float.Epsilon)
				{
					this._angleRad = value;
					this.DoAngleRadChanged(this._angleRad);
				}
			}
		}

		protected bool IsPressed { get; set; }
		protected bool IsDragging { get; set; }
		#endregion

		#region Lifetime methods

		protected override void LateUpdate()
		{	
			if(!this.IsDragging && !this.IsPressed)
			{
				if(this.AccelerometerEnabled)
				{
					var value = this.MapAccelerometerValueToWheelValue(Input.acceleration.x);
					// The image eases toward the tilt angle while WheelValue comes straight from
					// tilt; this line overrides the value the AngleRad setter just wrote.
					this.AngleRad = Mathf.Lerp(this.AngleRad, this.MapWheelValueToUIAngle(value), 6f * Time.deltaTime);
					this.WheelValue = value;
				}
				else if(Mathf.Abs(this.AngleRad) > float.Epsilon)
				{
					// Returns by 5% of the limit per frame, 22.5° with the default, so a full lock
					// takes 20 frames.
					this.AngleRad = Mathf.MoveTowards(this.AngleRad, 0f, this._maxAngleRad * 0.05f);
				}
			}
		}
		#endregion

		#region Protected methods

		protected override void ResetValue()
		{
			this.AngleRad = 0f;
		}

		protected float MapUIAngleToWheelValue(float uiAngleRad)
		{
			// With a 0 the map is linear, so AngleRad equal to the limit gives -1; positive image
			// rotation maps to a negative wheel value.
			return -this.MapToSqr(uiAngleRad / this.MaxAngleRad, 0f);
		}

		protected float MapWheelValueToUIAngle(float carWheelAngle)
		{
			return -carWheelAngle * this.MaxAngleRad;
		}

		private void DoAngleRadChanged(float angleRad)
		{
			var degress = angleRad*Mathf.Rad2Deg;
			this._wheelImage.rectTransform.localRotation = Quaternion.AngleAxis(degress, Vector3.forward);
			this.WheelValue = this.MapUIAngleToWheelValue(angleRad);
		}

		#endregion

		#region Touch methods

		public void OnTouch(PointerEventData eventData)
		{
			Vector2 origin, direction;
			// Position before this event's movement, in the image's local space.
			if(!RectTransformUtility.ScreenPointToLocalPointInRectangle(this._wheelImage.rectTransform, eventData.position - eventData.delta, eventData.pressEventCamera, out origin))
			{
				return;
			}
			
			if(!RectTransformUtility.ScreenPointToLocalPointInRectangle(this._wheelImage.rectTransform, eventData.position, eventData.pressEventCamera, out direction))
			{
				return;
			}
			
			// Points within 2 units of the centre are skipped, since their angle swings sharply
			// with tiny moves.
			if(direction.sqrMagnitude >= (2f*2f) && origin.sqrMagnitude >= (2f*2f))
			{
				var angle = Mathf.Atan2(origin.y, origin.x);
				var newAngle = Mathf.Atan2(direction.y, direction.x);
				var deltaAngle = (newAngle - angle)*Mathf.Rad2Deg;
				// The per-event step goes through UGUITools.WrapAngle in degrees before it is
				// added and clamped to the limit.
				deltaAngle = UGUITools.WrapAngle(deltaAngle)*Mathf.Deg2Rad;
				this.AngleRad = Mathf.Clamp(this.AngleRad + deltaAngle, -this.MaxAngleRad, this.MaxAngleRad);
			}
		}

		#endregion

		#region IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler implementation

		public void OnPointerDown(PointerEventData eventData)
		{
			this.IsPressed = true;
			// A press alone also turns the wheel, using the press event's delta.
			this.OnTouch(eventData);
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			this.IsPressed = false;
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			this.IsDragging = true;
		}

		public void OnDrag(PointerEventData eventData)
		{
			this.OnTouch(eventData);
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			this.IsDragging = false;
		}
		#endregion
	}
}
