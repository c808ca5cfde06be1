/*
 * Destroys or deactivates its GameObject once none of its renderers, inactive ones included, is
 * visible to any camera. Activate acts at once if nothing is visible. Otherwise it listens for
 * each renderer's became-invisible event and acts on the first such event after which all
 * renderers are invisible.
 */
using System.Linq;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace ParkingMania2
{
	public class DestroyWhenInvisible : MonoBehaviour
	{
		[SerializeField] private bool _isActive = true;

		public bool IsActive
		{
			get { return _isActive; }
			private set { _isActive = value; }
		}

		private Renderer[] _renderers;

		private System.IDisposable _subscriber;

		private void Awake()
		{
			_renderers = GetComponentsInChildren<Renderer>(true);
			if (IsActive)
			{
				Activate();
			}
		}

		public bool Invisible
		{
			get
			{
				foreach (var renderer in _renderers)
				{
					// Renderers destroyed since Awake are skipped and count as invisible.
					if (renderer != null && renderer.isVisible)
					{
						return false;
					}
				}

				return true;
			}
		}

		public void Activate(bool destroy = true)
		{
			IsActive = true;
			if (Invisible)
			{
				OnInvisible(destroy);
			}
			else
			{
				_subscriber = _renderers
					.Select(r => r.OnBecameInvisibleAsObservable())
					.Merge()
					.ObserveOnMainThread()
					.Where(x => Invisible)
					.Subscribe(
						x =>
						{
							OnInvisible(destroy);
						});
			}
		}

		void OnDestroy()
		{
			if (_subscriber != null)
			{
				_subscriber.Dispose();
			}

			IsActive = false;
			_subscriber = null;
		}

		public void OnInvisible(bool destroy)
		{
			// IsActive is cleared below, so this runs at most once per activation.
			if (!IsActive || gameObject == null)
			{
				return;
			}
			if (destroy)
			{
				Destroy(gameObject);
			}
			else
			{
				gameObject.SetActive(false);
			}

			if (_subscriber != null)
			{
				_subscriber.Dispose();
			}
			IsActive = false;
			_subscriber = null;
		}
	}
}
